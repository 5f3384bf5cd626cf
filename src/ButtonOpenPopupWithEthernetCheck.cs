/*
 * Opens the popup chosen in the inspector only after the internet check reports success.
 * _nativeMessage is passed through to that check.
 */
using UnityEngine;
using Zenject;

public class ButtonOpenPopupWithEthernetCheck : AbstractButton
{
    [Inject] private readonly IInternetConnection _internetConnection;
    [Inject] private readonly PopupManager _popupManager;

    [SerializeField] private PopupId _popupId;
    [SerializeField] private LostInternetMessage _nativeMessage;

    protected override void ButtonAction()
    {
        _internetConnection.CheckConnection(InternetSuccesses, nativeMessage: _nativeMessage);
    }

    private void InternetSuccesses()
    {
        _popupManager.ShowPopup(_popupId);
    }
}
