/*
 * Holds a dialog's title, body, buttons and optional dismiss callback, set once in the constructor
 * and read by ISystemDialogService implementations.
 */
using System;
using System.Collections.Generic;
using Zenject;

public class MobileSystemDialog
{
    public string TitleText { get; private set; }
    public string BodyText { get; private set; }
    
    public List<MobileSystemDialogButton> Buttons { get; private set; }
    public Action OnDissmiss { get; private set; }

    /// <summary>
    /// onDissmiss defaults to null; the Android service checks for that before calling it.
    /// </summary>
    public MobileSystemDialog(string titleText, string bodyText, List<MobileSystemDialogButton> buttons, Action onDissmiss = null)
    {
        TitleText = titleText;
        BodyText = bodyText;
        // Stores the caller's list reference, so later edits to that list still reach the dialog.
        Buttons = buttons;
        OnDissmiss = onDissmiss;
    }
}
