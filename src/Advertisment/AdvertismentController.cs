/*
 * Sits between the game and an IAdBehavior. Initialize attaches to the network's events and starts
 * the network only when ads are enabled. IsInitialized turns true only when the network reports
 * that it is ready. Show and ShowBanner act only when ads are initialized and not disabled. Load,
 * close and reward events are passed on to the controller's own listeners. Dispose detaches the
 * handlers.
 */
using System;
using Advertisment;
using UnityEngine;
using Zenject;

/// <summary>
/// The game's door to the ad network. Ads are off for a paid or fully unlocked game: then the
/// network is not started and nothing is shown.
/// </summary>
public class AdvertismentController : IInitializable, IDisposable
{
    [Inject] private readonly IAdBehavior _adBehavior;
    [Inject] private readonly IContentService _contentService;
    [Inject] private readonly IDebugService _debugService;

    public event Action<AdType> OnLoaded;
    public event Action<AdType> OnClosed;
    public event OnRewardRecievedDelegate OnRewardRecieved;

    public bool IsInitialized { get; private set; }

    public bool AdsDisabled => _contentService.IsPaidVersion || _contentService.IsUnlockAll;

    public void Initialize()
    {
        // The handlers are attached even when ads are disabled, so Dispose can always detach them.
        _adBehavior.OnAdvertismentInit += AdvertismentInit;
        _adBehavior.OnLoaded += AdLoaded;
        _adBehavior.OnClosed += AdClosed;
        _adBehavior.OnRewardRecieved += RewardRecieved;

        if (AdsDisabled)
        {
            _debugService.Log(DebugServiceTagConsts.ADS, "Ads disabled: the ad network is not started");
            return;
        }

        // Handlers go on first because a network may report readiness inside Init.
        // AppodealAdBehavior does exactly that.
        _adBehavior.Init();
    }

    public void Dispose()
    {
        _adBehavior.OnAdvertismentInit -= AdvertismentInit;
        _adBehavior.OnLoaded -= AdLoaded;
        _adBehavior.OnClosed -= AdClosed;
        _adBehavior.OnRewardRecieved -= RewardRecieved;
    }

    public bool IsAvailable(AdType adType)
    {
        // Three checks in order: the network reported init, ads are not switched off by purchase,
        // and the network has this type loaded.
        return IsInitialized && !AdsDisabled && _adBehavior.IsAvailable(adType);
    }

    /// <summary>
    /// False when the ad was not shown. The tag comes back with the reward.
    /// </summary>
    public bool Show(AdType adType, string tag = "")
    {
        if (!IsAvailable(adType))
        {
            _debugService.Log(DebugServiceTagConsts.ADS, $"{adType} not available");
            return false;
        }

        // This returns the network's own answer, which can still be false after the checks pass.
        return _adBehavior.Show(adType, tag);
    }

    public void ShowBanner(AdType bannerType)
    {
        // Banners skip the network's IsAvailable check, and no result is returned.
        if (IsInitialized && !AdsDisabled)
            _adBehavior.Show(bannerType);
    }

    public void Hide(AdType adType)
    {
        // Hiding is not gated, so it reaches the network even when ads are disabled.
        _adBehavior.Hide(adType);
    }

    private void AdvertismentInit()
    {
        IsInitialized = true;
    }

    private void AdLoaded(AdType adType) => OnLoaded?.Invoke(adType);

    private void AdClosed(AdType adType) => OnClosed?.Invoke(adType);

    private void RewardRecieved(int amount, string name) => OnRewardRecieved?.Invoke(amount, name);
}
