/// <summary>
/// Plays the ladder sound and raises OnStairsClick from both ButtonAction and ButtonPressed;
/// ButtonPressed then also runs the base handler.
/// </summary>
public class StairsButton : AbstractButton
{
    public event System.Action OnStairsClick;
    
    protected override void ButtonAction()
    {
        _soundManager.PlaySfx("s_advPrepare_clearLadder");
        OnStairsClick();
    }

    protected override void ButtonPressed()
    {
        _soundManager.PlaySfx("s_advPrepare_clearLadder");
        OnStairsClick();
        base.ButtonPressed();
    }
}
