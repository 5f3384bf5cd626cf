using Store;
using Zenject;

/// <summary>
/// Buys the full version through the store once the internet check passes; offline it shows the
/// lost-internet message for buying.
/// </summary>
public class PopupFullVersionBuyButton : AbstractButton
{
    [Inject] private readonly IInternetConnection _internetConnection;
    [Inject] private readonly InAppController _inAppController;

    protected override void ButtonAction()
    {
        _internetConnection.CheckConnection(() => _inAppController.Purchase(InAppProduct.FullVersion), null, LostInternetMessage.buy);
    }
}
