/*
 * Button that raises OnCatsClick from both ButtonAction and ButtonPressed, the latter also running
 * the base handler.
 */
using System;

public class ThreeCatsButton : AbstractButton
{
    public event Action OnCatsClick;
    protected override void ButtonAction()
    {
        OnCatsClick();
    }

    protected override void ButtonPressed()
    {
        OnCatsClick();
        base.ButtonPressed();
    }
}
