/*
 * Popup asking the player to allow push notifications. Confirm records a yes, passes the request
 * to the push controller and closes; on hide the yes or no result goes to analytics, then the
 * optional injected close action runs once the base hide finishes.
 */
using UnityEngine;
using Zenject;
using System;
using Analytics;

public class PopupPushRequest : PopupScreenWindow {

    [Inject]
    private PopupManager _popupManager;


    [Inject]
    private PushNotifications.PushController _pushController;

    [Inject]
    private VoiceController _voiceController;

    [Inject]
    private readonly AnalyticsBaseEventsSender _analyticsBaseEventsSender;

    private Action _closeAction;

    bool _result = false;

    [Inject]
    private void SetCloseAction([InjectOptional] Action closeAction) {
        _closeAction = closeAction;
    }

	protected override void OnHide(Action callback) {
		_analyticsBaseEventsSender.ReportRatePush(_result);
		base.OnHide(() => {
			if (callback != null) {
				callback();
			}

			if (_closeAction != null) {
				_closeAction();
			}
		});
	}

	protected override void OnShow(Action callback) {
		_voiceController.PlayVoice("v_popupPush", 26);
		base.OnShow(callback);
	}

	public void Confirm() {
		_result = true;
        _pushController.PushRequestConfirm();
        _popupManager.ClosePopup();
    }
}
