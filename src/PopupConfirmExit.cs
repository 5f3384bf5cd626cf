/*
 * Exit confirmation popup: the injected callback runs after the popup has hidden, but only if
 * Confirm was called first; otherwise hiding runs just the usual hide callback.
 */
using DG.Tweening;
using System;
using UnityEngine;
using Zenject;

public class PopupConfirmExit : PopupScreenWindow {
    private Action _confirmExitCallback;
    private Action _onHideAction;

    [Inject]
    private void SetCallback(Action successCallback) {
        _confirmExitCallback = successCallback;
    }

    public void Confirm() {
        _onHideAction = _confirmExitCallback;
    }

    protected override void OnHide(Action callback) {
        base.OnHide(() => {
            if (callback != null) {
                callback();
            }
            if (_onHideAction != null) {
                _onHideAction();
            }
        });
    }
}
