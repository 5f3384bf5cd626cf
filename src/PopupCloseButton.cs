using Zenject;

/// <summary>
/// Closes the top popup.
/// </summary>
public class PopupCloseButton : AbstractButton
{
    [Inject] private readonly PopupManager _popupManager;

    protected override void ButtonAction()
    {
        _popupManager.ClosePopup();
    }
}
