/*
 * Allows the push request once per game cycle while push is unavailable, keeping the shown flag in
 * prefs under a key that includes the cycle number.
 */
using PushNotifications;
using Zenject;

public class PushRequestChecketFewTimes : IPushRequestChecker
{
    [Inject] private readonly PushController _pushController;
    [Inject] private readonly GameCycleController _gameCycleController;

    private const string IsPopupShowPrefsName = "PUSH_REQUEST_SHOWED";
    private SerializedPrefsBool _isShowed;

    private bool IsShowed
    {
        get
        {
            // The prefs object is made on first access, so the cycle number read then stays in the
            // key for this instance.
            if (_isShowed == null)
                _isShowed = new SerializedPrefsBool(IsPopupShowPrefsName + _gameCycleController.CycleNumber,
                    false);
            return _isShowed.Value;
        }
        set
        {
            if (_isShowed == null)
                _isShowed = new SerializedPrefsBool(IsPopupShowPrefsName + _gameCycleController.CycleNumber,
                    false);
            _isShowed.Value = value;
        }
    }
    public virtual bool CheckPushRequest()
    {
        // Returns true only when push is unavailable and nothing has been shown under this cycle's
        // key yet, and marks it shown so later calls return false.
        if (!_pushController.IsAvailable && !IsShowed)
        {
            IsShowed = true;
            return true;
        }

        return false;
    }
}
