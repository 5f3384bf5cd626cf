/*
 * Opens a serialized URL on press, after a connection check. The failure callback also opens it
 * unless a subclass overrides it.
 */
using UnityEngine;
using Zenject;

public class OpenUrlButton : AbstractButton
{
    [Inject] private readonly IInternetConnection _internetConnection;

    [SerializeField] private string _url;

    protected override void ButtonAction()
    {
        _internetConnection.CheckConnection(Transition, ShowLostInternetMessage, LostInternetMessage.none);
    }

    protected virtual void ShowLostInternetMessage()
    {
        Transition();
    }

    protected virtual void Transition()
    {
        Application.OpenURL(_url);
    }
}
