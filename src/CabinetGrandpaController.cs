/*
 * Sets up the grandpa room at scene start. It picks visible treasures from the game cycle's
 * collected list. When a treasure was just earned, it shows the new-treasure popup, plays that
 * treasure's animation, then the win sound and win popup. Afterwards, or directly when nothing is
 * new, StartScene may show a rate or push popup and finally shows the bubble and greeting voice.
 * Each step waits on a PopupManager.OnPopupClose handler that unsubscribes itself.
 */
using Analytics;
using Feedback;
using PushNotifications;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

public class CabinetGrandpaController : MonoBehaviour
{
    [Inject] private GameCycleController _cycleController;
    [Inject] private PopupManager _popupManager;
    [Inject] private VoiceController _voiceController;
    [Inject] private IPushRequestChecker _pushRequestChecker;
    [Inject] private IFeedbackRequestChecker _feedbackRequestChecker;
    [Inject] private SoundManager _soundManager;

    [SerializeField] private GameObject _bubble;
    [SerializeField] private List<CabinetGrandpaAbstractTreasure> _treasures;
    [SerializeField] private List<CabinetGrandpaAbstractTreasure> _finalTreasures;

    private CabinetGrandpaAbstractTreasure _justGotTreasure;

    void Start()
    {
        _bubble.SetActive(false);
        // IsEnableAll shows every treasure and skips the just-earned check.
        if (_cycleController.IsEnableAll)
        {
            _treasures.ForEach(a => a.gameObject.SetActive(true));
            _finalTreasures.ForEach(a => a.gameObject.SetActive(true));
            StartScene();
            return;
        }

        // With nothing collected, all treasures hide. Returning here also keeps Last() below from
        // running on an empty list.
        if (_cycleController.CollectedTreasures.IsNullOrEmpty())
        {
            _treasures.ForEach(a => a.gameObject.SetActive(false));
            _finalTreasures.ForEach(a => a.gameObject.SetActive(false));
            StartScene();
            return;
        }

        foreach (var item in _treasures)
        {
            item.gameObject.SetActive(_cycleController.CollectedTreasures.Contains(item.TreasureId));
            // Only the most recently collected id counts as just earned. Clearing the flag makes
            // the popup appear once.
            if (_cycleController.JustGotTreasure && _cycleController.CollectedTreasures.Last() == item.TreasureId)
            {
                _justGotTreasure = item;
                _cycleController.JustGotTreasure = false;
            }
        }

        // Only one final treasure may stay collected. Every final treasure whose id isn't the last
        // collected one is removed, so with final ids A and B and A collected last, B is dropped.
        var lastTreasure = _cycleController.CollectedTreasures.Last();

        foreach (var item in _finalTreasures)
        {
            if (item.TreasureId != lastTreasure)
                _cycleController.RemoveTreasureFromCollecter(item.TreasureId);
            else if (_cycleController.JustGotTreasure)
            {
                _justGotTreasure = item;
                _cycleController.JustGotTreasure = false;
            }

            // Saved after each possible removal. Visibility is then read from the updated
            // collection.
            _cycleController.SaveTreasures();
            item.gameObject.SetActive(_cycleController.CollectedTreasures.Contains(item.TreasureId));
        }

        if (_justGotTreasure == null)
        {
            StartScene();
            return;
        }

        // The popup receives the treasure id and its world position. The close handler drives the
        // rest of the sequence.
        _popupManager.ShowPopup(PopupId.PopupNewTreasure, null, _justGotTreasure.TreasureId, _justGotTreasure.transform.position);
        _popupManager.OnPopupClose += PopupNewTreasureClosed;        
    }

    private void PopupNewTreasureClosed(PopupId popupId)
    {
        if (popupId == PopupId.PopupNewTreasure)
        {
            _popupManager.OnPopupClose -= PopupNewTreasureClosed;
            // The win sequence runs from the treasure's animation callback. For chest treasures,
            // that is when the chest closes.
            _justGotTreasure.StartAnimation(() => PlayWinMusicAndOpenPopup());
        }
    }

    private void PlayWinMusicAndOpenPopup()
    {
        // Lowers the music-tag volume before the win sound. The win popup opens 2 s later.
        _soundManager.ChangeSoundVolume(SoundKeyType.tag, "music", 0.1f, 0.1f);
        _soundManager.PlaySfx("s_popupWin_show");
        Invoke(nameof(OpenPopupWin), 2);
    }

    private void OpenPopupWin()
    {
        _popupManager.OnPopupClose += PopupWinClose;
        _popupManager.ShowPopup(PopupId.PopupWin);
    }

    private void StartScene()
    {
        // Rate is offered only in cycles 2 and 4, and push only in cycles 1 and 3, each only when
        // its checker returns true. Closing either popup calls StartScene again, which repeats the
        // checks before the greeting.
        if (_cycleController.CycleNumber == 2 || _cycleController.CycleNumber == 4)
        {
            if (RateCheck())
            {
                _popupManager.ShowPopup(PopupId.Rate);
                _popupManager.OnPopupClose += PopupRatePushClose;
                return;
            }
        }

        if (_cycleController.CycleNumber == 1 || _cycleController.CycleNumber == 3)
        {
            if (PushCheck())
            {
                _popupManager.ShowPopup(PopupId.Push);
                _popupManager.OnPopupClose += PopupRatePushClose;
                return;
            }
        }

        // Priority 11 lets this line replace any playing voice line of lower priority, such as the
        // priority-5 tutorial prompt.
        _bubble.SetActive(true);
        _voiceController.PlayVoice("v_grandpaRoom_start1", 11);
    }

    /// <summary>
    /// Drops any handler still subscribed, so a later popup close doesn't call into this disabled
    /// controller.
    /// </summary>
    private void OnDisable()
    {
        _popupManager.OnPopupClose -= PopupNewTreasureClosed;
        _popupManager.OnPopupClose -= PopupWinClose;
        _popupManager.OnPopupClose -= PopupRatePushClose;
    }

    private void PopupWinClose(PopupId popupId)
    {
        // Other popup ids are ignored. The handler unsubscribes before continuing, so it acts
        // once.
        if(popupId == PopupId.PopupWin)
        {
            _popupManager.OnPopupClose -= PopupWinClose;
            StartScene();
        }
    }

    private void PopupRatePushClose(PopupId popupId)
    {
        if (popupId == PopupId.Rate || popupId == PopupId.Push)
        {
            _popupManager.OnPopupClose -= PopupRatePushClose;
            StartScene();
        }
    }

    private bool PushCheck()
    {
        return _pushRequestChecker.CheckPushRequest();
    }    

    private bool RateCheck()
    {
        return _feedbackRequestChecker.CheckFeedbackRequest();
    }
}
