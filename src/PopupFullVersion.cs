/*
 * Full-version offer popup shown in either a purchase form or a rewarded-ad form, with its type,
 * close callbacks and optional opening voice injected. While enabled it listens for unlock,
 * purchase cancel, ad reward and ad close events, and each outcome sets which injected callback
 * runs after hiding and which result goes to analytics. An unlock swaps in the bought callback and
 * closes at once, while a rewarded ad swaps in the watch-ads callback and closes half a second
 * after the ad closes.
 */
using DG.Tweening;
using System;
using UnityEngine;
using Zenject;
using Analytics;
using Common;
using Store;

public class PopupFullVersion : PopupScreenWindow {
    public const string REWARD_TAG = "Common.UnlockContentForAds";

    [Inject]
    private PopupManager _popupManager;

    [Inject]
    private IContentService _contentService;

    [Inject]
    private VoiceController _voiceController;

    [Inject]
    private InAppController _inAppController;

    [Inject]
    private AdvertismentController _advertismentController;

    [Inject]
    private readonly AnalyticsBaseEventsSender _analyticsBaseEventsSender;

    [SerializeField]
    private GameObject _adsFrame;

    [SerializeField]
    private GameObject _buyFrame;

    private PopupFullversionType _popupType;
    private bool _rewardRecieved;
    
    private Action _onCloseAction;
    private Action _onWatchAdsAction;
    private Action _onBoughtAction;

	/// <summary>
	/// Sent to analytics on hide; stays close unless an event changes it.
	/// </summary>
	private PopupFullVersionResult _popupResult = PopupFullVersionResult.close;

	string startSound;

    /// <summary>
    /// None (no type given) falls back to InAppOnly. Exactly one of the two frames is shown.
    /// </summary>
    [Inject]
    private void SetType([InjectOptional] PopupFullversionType type) {
        if (type == PopupFullversionType.None) {
            type = PopupFullversionType.InAppOnly;
        }

        _popupType = type;

        if (_popupType == PopupFullversionType.InAppOnly) {
            _adsFrame.SetActive(false);
            _buyFrame.SetActive(true);
        }
        else {
            _adsFrame.SetActive(true);
            _buyFrame.SetActive(false);
        }
    }

    /// <summary>
    /// Any action left out is null and is skipped on hide.
    /// </summary>
    [Inject]
    private void SetActions([InjectOptional] Action onCloseAction,
                            [InjectOptional] Action onWatchAdsAction,
                            [InjectOptional] Action onBoughtAction) {
        _onCloseAction = onCloseAction;
        _onWatchAdsAction = onWatchAdsAction;
        _onBoughtAction = onBoughtAction;
    }

	[Inject]
	private void SetStartVoice([InjectOptional] string overrideStartVoice) {
		startSound = overrideStartVoice;
	}



	private void OnPurchaseFailed() {
		_popupResult = PopupFullVersionResult.tap_buy_fail;
	}

	/// <summary>
	/// Replacing _onCloseAction makes the bought callback run after hiding instead of the plain
	/// close callback.
	/// </summary>
	private void OnUnlockAll() {
		_popupResult = PopupFullVersionResult.tap_buy_succsses;
		_onCloseAction = _onBoughtAction;
		_popupManager.ClosePopup();
    }

    /// <summary>
    /// Only rewards carrying this popup's tag count; the popup is closed later, by OnAdClosed, once
    /// the ad closes.
    /// </summary>
    private void OnRewardRecieved(int amount, string rewardTag) {
        if (rewardTag == REWARD_TAG) {
            _onCloseAction = _onWatchAdsAction;
            _rewardRecieved = true;
			_popupResult = PopupFullVersionResult.show_ad;
		}
    }

    private void OnAdClosed(Advertisment.AdType adType) {
        // Input stays disabled during the delay so nothing can be tapped before the popup closes.
        if (adType == Advertisment.AdType.Rewarded && _rewardRecieved) {
            tk2dUIManager.Instance.InputEnabled = false;
            // Invoke finds the method by name, so renaming ClosePopupAfterShowAds breaks this
            // call.
            Invoke("ClosePopupAfterShowAds", 0.5f);
        }
    }

    private void ClosePopupAfterShowAds() {
        _popupManager.ClosePopup();
    }

	protected override void OnShow(Action callback) {
		_analyticsBaseEventsSender.ReportFullVersionPopupShowed();

		if (_popupType == PopupFullversionType.InAppOnly) {
			if(string.IsNullOrEmpty(startSound)) {
				_voiceController.PlayVoice("v_popupFullVer_paid", 25);
			}
			else {
				_voiceController.PlayVoice(startSound, 25);
				// Cleared so later shows fall back to the default paid voice.
				startSound = null;
			}
		}

		if (_popupType == PopupFullversionType.WithAds) {
			_voiceController.PlayVoice("v_popupFullVer_reward", 25);
		}

		base.OnShow(callback);
	}

	protected override void OnHide(Action callback) {
		// The result is reported before the base hide starts.
		_analyticsBaseEventsSender.ReportFullVersionPopupClosed(_popupResult);

		base.OnHide(() => {
			if (callback != null) {
				callback();
			}
			if (_onCloseAction != null) {
				_onCloseAction();
			}
		});
	}



	/// <summary>
	/// Each handler is removed in OnDisable, so only an enabled popup reacts to these events.
	/// </summary>
	private void OnEnable() {
        _contentService.OnUnlockAll += OnUnlockAll;
        _advertismentController.OnClosed += OnAdClosed;
		_inAppController.OnPurchaseCancel += OnPurchaseFailed;
		_advertismentController.OnRewardRecieved += OnRewardRecieved;
    }

    private void OnDisable() {
        _contentService.OnUnlockAll -= OnUnlockAll;
        _advertismentController.OnClosed -= OnAdClosed;
		_inAppController.OnPurchaseCancel -= OnPurchaseFailed;
		_advertismentController.OnRewardRecieved -= OnRewardRecieved;
    }
}
