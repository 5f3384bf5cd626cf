/*
 * On press, checks the internet connection and, on success, opens the publisher URL from
 * ServicesIds on Android and iPhone only. No failure callback is passed.
 */
using UnityEngine;
using Zenject;

public class AnotherAppsButton : AbstractButton
{
	[Inject] private readonly IDebugService _debugService;
	[Inject] private readonly IInternetConnection _internetConnection;

	public AnotherAppsButton() { }

	protected override void ButtonAction()
    {
        _internetConnection.CheckConnection(InternetSuccesses, null, LostInternetMessage.transition);
    }

    protected void InternetSuccesses()
    {
        Transition();
    }

    private void Transition()
    {
        _debugService.Log("Open other apps url", Color.green);
        // On other platforms, only the log line runs.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL(ServicesIds.PublucherURL);
        }
    }
}
