using System;

/// <summary>
/// One labelled button of a native dialog. A button made without an action does nothing but close.
/// </summary>
public class MobileSystemDialogButton
{
    public string ButtonLabel { get; private set; }
    public Action Action { get; private set; }

    public MobileSystemDialogButton(string buttonLabel, Action action = null)
    {
        ButtonLabel = buttonLabel;
        Action = action ?? (() => { });
    }
}
