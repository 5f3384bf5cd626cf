/*
 * Shows a MobileSystemDialog as a native popup, but only on Android, with one action per button
 * and a dismiss listener; on any other platform it returns without showing anything.
 */
using System;
using UnityEngine;

public class AndroidSystemDialogService : ISystemDialogService
{
    public void Show(MobileSystemDialog mobileSystemDialog)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }

        MNPopup popup = new MNPopup(mobileSystemDialog.TitleText, mobileSystemDialog.BodyText);
        foreach (MobileSystemDialogButton button in mobileSystemDialog.Buttons)
        {
            // The foreach variable is new for each pass, so each lambda calls its own button's
            // Action.
            popup.AddAction(button.ButtonLabel, () => button.Action());    
        }
        
        popup.AddDismissListener(() =>
        {
            if (mobileSystemDialog.OnDissmiss != null)
            {
                mobileSystemDialog.OnDissmiss();
            }
        });
        
        popup.Show();
    }
}
