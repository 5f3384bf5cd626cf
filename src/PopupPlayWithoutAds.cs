/*
 * On enable, this popup records the session time, stops any playing voice and plays its opening
 * voice line. It then shows its window, or, if the content service reports everything unlocked,
 * keeps the window hidden and closes the popup 0.2 s later. When hiding, it reports the unlock
 * state and the open time to analytics before running the base hide.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Analytics;
using Zenject;

public class PopupPlayWithoutAds : PopupScreenWindow
{
    [Inject] private IContentService _contentService;
    [Inject] private PopupManager _popupManager;
    [Inject] private AnalyticsBaseEventsSender _analytics;
    [Inject] private AppTimeCounterService _appTimeCounter;
    [Inject] private readonly SoundManager _sndManager;
    [Inject] private VoiceController _voiceController;

    [SerializeField] private List<string> _closeDisappointmentSounds;

    private float _openTime;

    private void OnEnable()
    {
        _openTime = _appTimeCounter.TotalSessionTimer;
        _sndManager.StopSoundGroup(SoundGroup.Voice);
        _voiceController.PlayVoice("v_popupWatchAds_open", 60);

        if (_contentService.IsUnlockAll)
        {
            _window.gameObject.SetActive(false);
            Invoke(nameof(CloseSender), 0.2f);
        }
        else
            _window.gameObject.SetActive(true);
    }

    private void CloseSender()
    {
        _popupManager.ClosePopup();
    }

    private void OnDisable()
    {
        _window.gameObject.SetActive(false);
    }


    protected override void OnHide(Action callback)
    {
        _analytics.ReportOpenPopupAdsOn(_contentService.IsUnlockAll, _openTime);
        base.OnHide(() =>
        {
            callback?.Invoke();
        });
    }
}
