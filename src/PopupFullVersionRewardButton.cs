/*
 * Shows a rewarded ad for the full-version popup and switches between enabled and disabled
 * graphics as connectivity and ad availability change, polling them every second from start.
 */
using UnityEngine;
using Zenject;
using Common;

public class PopupFullVersionRewardButton : AbstractButton {

    [Inject]
    private IInternetConnection _internetConnection;

    [Inject]
    private AdvertismentController _advertismentController;

    [SerializeField]
    private Transform _adsEnabledGraphics;

    [SerializeField]
    private Transform _adsDisabledGraphics;

    private void Start() {
        CheckAds();
        InvokeRepeating("CheckAds", 1f, 1f);
    }

    private void CheckAds() {
        SetAdsState(_internetConnection.IsInternetExists && _advertismentController.IsAvailable(Advertisment.AdType.Rewarded));
    }

    /// <summary>
    /// After a show request the button appears disabled and polling pauses for three seconds, so it
    /// does not flip back on while the ad opens.
    /// </summary>
    protected override void ButtonAction() {
        _internetConnection.CheckConnection(() => {
            if (_advertismentController.IsAvailable(Advertisment.AdType.Rewarded)) {
                CancelInvoke("CheckAds");
                SetAdsState(false);
                InvokeRepeating("CheckAds", 3f, 1f);

                _advertismentController.Show(Advertisment.AdType.Rewarded, PopupFullVersion.REWARD_TAG);
            }
        },
        null,
        LostInternetMessage.watchAds);
    }

    private void SetAdsState(bool adsState) {
        // Only objects whose active state differs are toggled.
        if (_adsEnabledGraphics.gameObject.activeSelf != adsState) {
            _adsEnabledGraphics.gameObject.SetActive(adsState);
        }

        if (_adsDisabledGraphics.gameObject.activeSelf != !adsState) {
            _adsDisabledGraphics.gameObject.SetActive(!adsState);
        }
    }
}
