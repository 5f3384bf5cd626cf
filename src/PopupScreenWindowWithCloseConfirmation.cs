/*
 * Popup window with an overridable close-confirmation step; the base version calls neither
 * callback.
 */
using System;

public class PopupScreenWindowWithCloseConfirmation : PopupScreenWindow
{
    public PopupScreenWindowWithCloseConfirmation() { }

    virtual public void AskToClosePopup(Action OnSuccess, Action OnFailed)
    {
        
    }
}
