/*
 * Plays a random line from _closeDisappointmentSounds when the PlayWithoutAds popup closes and no
 * popup is open 0.1 s later.
 */
using UnityEngine;
using System.Collections.Generic;
using Zenject;

public class ClosePopupWatcher : MonoBehaviour
{
    [Inject] private readonly VoiceController _voiceController;
    [Inject] private readonly PopupManager _popupManager;
    [SerializeField] private List<string> _closeDisappointmentSounds;

    private void PopupCloseHandler(PopupId popupId)
    {
        // The check runs after the delay, not at once, so a popup that opens within 0.1 s
        // suppresses the voice.
        if (popupId == PopupId.PlayWithoutAds)
            Invoke("ClosePopupCheckerYield", 0.1f);
    }

    private void ClosePopupCheckerYield()
    {
        if (!_popupManager.IsAnyPopupsOpened)
            _voiceController.PlayVoice(_closeDisappointmentSounds.GetRandomItem());
    }

    private void OnEnable()
    {
        _popupManager.OnPopupClose += PopupCloseHandler;
    }

    private void OnDisable()
    {
        _popupManager.OnPopupClose -= PopupCloseHandler;
    }
}
