/*
 * Shows one banner ad through the injected advertisement controller. Nothing happens in paid or
 * unlock-all builds, when ads are disabled, or for types other than Banner and Banner_top. Init
 * stores the banner type and either shows the banner at once or waits for the controller's load
 * event. It also subscribes HideBanners to the unlock-all event, and HideBanners removes both
 * subscriptions. ShowBanners and HideBanners do nothing until an Init call has got past its
 * checks.
 */
using UnityEngine;
using Zenject;

namespace Advertisment.Additional
{
    public class AdvertismentBannerController
    {
        [Inject] private readonly IDebugService _debugService;
        [Inject] private readonly IContentService _contentService;
        [Inject] private readonly AdvertismentController _advertismentController;

        /// <summary>
        /// Set only by Init. It blocks a second Init and enables ShowBanners and HideBanners.
        /// </summary>
        private bool _isInitialized;

        private AdType _bannerType;

        public void Init(AdType bannerType)
        {
            if (_contentService.IsPaidVersion || _contentService.IsUnlockAll)
            {
                return;
            }

            if (bannerType != AdType.Banner && bannerType != AdType.Banner_top)
            {
                return;
            }

            if (_advertismentController.AdsDisabled || _isInitialized)
            {
                return;
            }

            _debugService.Log("DEBUG_ADS", "AdvertismentBannerController init");

            // Set before the availability check, so a call that has to wait still counts as
            // initialized and any repeat Init returns early.
            _isInitialized = true;
            _bannerType = bannerType;

            if (_advertismentController.IsInitialized && _advertismentController.IsAvailable(_bannerType))
            {
                _debugService.Log("DEBUG_ADS", "AdvertismentBannerController already loaded");
                ShowBanners();
            }
            else
            {
                _debugService.Log("DEBUG_ADS", "AdvertismentBannerController waiting for banner loading...");
                // OnAdLoaded removes itself after the first matching load, so the banner is shown
                // once.
                _advertismentController.OnLoaded += OnAdLoaded;
            }

            _contentService.OnUnlockAll += HideBanners;
        }

        private void OnAdLoaded(AdType adType)
        {
            // Only loads reported as AdType.Banner pass. Other types leave the subscription in
            // place.
            if (adType != AdType.Banner)
            {
                return;
            }

            _advertismentController.OnLoaded -= OnAdLoaded;

            ShowBanners();
        }

        public void ShowBanners()
        {
            if (!_isInitialized)
            {
                return;
            }

            _debugService.Log("DEBUG_ADS", "Show banners", Color.red);
            _advertismentController.ShowBanner(_bannerType);
        }

        public void HideBanners()
        {
            if (!_isInitialized)
            {
                return;
            }

            _debugService.Log("DEBUG_ADS", "Hide banners", Color.red);
            _advertismentController.Hide(_bannerType);
            // After this, a later unlock does not call HideBanners again, and a banner still
            // loading is not shown.
            _contentService.OnUnlockAll -= HideBanners;
            _advertismentController.OnLoaded -= OnAdLoaded;
        }
    }
}
