/*
 * Shows the Exit popup and hands it a callback that runs the base button action and then, when
 * _withAds is set, tries an interstitial ad.
 */
using UnityEngine;
using Zenject;
using Advertisment;

public class ConfirmExitButton : LevelChangerButton
{
    [Inject] private readonly AdvertismentController _advertismentController;
    [Inject] private readonly PopupManager _popupManager;

    [SerializeField] private bool _withAds;

    protected override void ButtonAction()
    {
        _popupManager.ShowPopup(PopupId.Exit, null, new System.Action(() =>
        {
            base.ButtonAction();
            
            if (_withAds)
            {
                var isAdShow   = _advertismentController.Show(AdType.Interstitial);

                // Show returns false when the interstitial did not show, so a rewarded ad is
                // requested instead.
                if (!isAdShow)
                {
                    _advertismentController.Show(AdType.Rewarded);
                }
            }
        }));
    }
}
