/*
 * Arms the exit callback before the base close action hides the popup.
 */
using UnityEngine;

public class PopupConfirmExitConfirm : PopupCloseButton {
    [SerializeField]
    private PopupConfirmExit _popupConfirmExit;

    protected override void ButtonAction()
    {
        _popupConfirmExit.Confirm();
        base.ButtonAction();
    }
}
