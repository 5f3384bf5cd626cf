/*
 * Yes button that confirms the push request; the popup itself does the closing.
 */
using UnityEngine;

public class PopupPushRequestYesButton : AbstractButton {
    [SerializeField]
    private PopupPushRequest _popupPushRequest;

    protected override void ButtonAction() {
        _popupPushRequest.Confirm();
    }
}
