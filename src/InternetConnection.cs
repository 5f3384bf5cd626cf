using System;
using System.Collections.Generic;
using Localization;
using UnityEngine;
using Zenject;

/// <summary>
/// Reads the device's reachability. Offline, a check shows the native lost-internet message
/// (when one is named) and runs onFail once it is closed.
/// </summary>
public class InternetConnection : IInternetConnection
{
    [Inject] private readonly ISystemDialogService _systemDialogService;
    [Inject] private readonly ILocalizationController _localizationController;

    public bool IsInternetExists => Application.internetReachability != NetworkReachability.NotReachable;

    public void CheckConnection(Action onSuccess, Action onFail = null, LostInternetMessage nativeMessage = LostInternetMessage.none)
    {
        if (IsInternetExists)
        {
            onSuccess?.Invoke();
            return;
        }

        if (nativeMessage == LostInternetMessage.none)
            onFail?.Invoke();
        else
            ShowLostInternetMessage(nativeMessage, onFail);
    }

    /// <summary>
    /// The text key is "Common.LostInternet." followed by the message type, e.g.
    /// Common.LostInternet.buy.
    /// </summary>
    public void ShowLostInternetMessage(LostInternetMessage messageType, Action onClose = null)
    {
        _systemDialogService.Show(new MobileSystemDialog(
            _localizationController.GetText("Common.Allert.Attention"),
            _localizationController.GetText("Common.LostInternet." + messageType),
            new List<MobileSystemDialogButton> { new MobileSystemDialogButton("OK", onClose) },
            onClose));
    }
}
