/*
 * Send button on the rating popup's feedback page; runs the base action, then the popup's feedback
 * send.
 */
using UnityEngine;

public class PopupRateSendButton : AbstractButton
{
    [SerializeField] private PopupRate _popup;

    protected override void ButtonAction()
    {
        base.ButtonAction();
        _popup.SendFeedbackButtonClick();
    }
}
