using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Analytics;
using Zenject;

/// <summary>
/// Sale popup. A one-shot PlayerPrefs flag chooses whether it grows out of a button position or
/// slides in normally, and it always shrinks back into that button position when hiding. Hiding
/// reports to analytics and plays a random disappointment voice line. While enabled, the popup
/// closes itself when the content service raises its unlock-all event.
/// </summary>
public class PopupSale : PopupScreenWindow
{
    [Inject] private AppTimeCounterService _appTimeCounter;
    [Inject] private SaleController _saleController;
    [Inject] private AnalyticsBaseEventsSender _analytics;
    [Inject] private IContentService _contentService;
    [Inject] private PopupManager _popupManager;
    [Inject] private VoiceController _voiceController;

    [SerializeField] private List<string> _closeDisappointmentSounds;

    private bool _fromButton;
    private float _openTime;

    private Vector3 _hideToButtonPos;

    /// <summary>
    /// Zenject calls this during injection. Only x and y of the waypoint are kept, with z taken
    /// from _hiddenPos.
    /// </summary>
    [Inject]
    private void InjectionParams(Vector3 waypoint)
    {
        _hideToButtonPos = new Vector3(waypoint.x, waypoint.y, _hiddenPos.z);
    }

    protected override void OnShow(Action callback)
    {
        if (_isShowSound && soundManager != null)
            soundManager.PlaySfx("ui_popupShow");

        _voiceController.PlayVoice("v_popupSale_open", 50);

        _openTime = _appTimeCounter.TotalSessionTimer;

        // The flag is read and reset to 0, so a later opening uses the base animation unless the
        // flag is set to 1 again first.
        _fromButton = PlayerPrefs.GetInt("PopupSaleOpenFromButton") == 1;
        PlayerPrefs.SetInt("PopupSaleOpenFromButton", 0);

        if (_fromButton)
        {
            // The window starts at zero scale on the button's world position, then grows to full
            // size while moving to the local _showedPos. Both tweens last _showTime, and only the
            // move invokes the callback.
            _window.localScale = Vector3.zero;
            _window.position = _hideToButtonPos;

            OnShowFromButtonAnimation(callback);
        }
        else
            OnShowBaseAnimation(callback);
    }

    protected override void OnHide(Action callback)
    {
        _analytics.ReportOpenPopupSale(_contentService.IsUnlockAll, _openTime);

        if(_fromButton)
            _analytics.ReportClickPopupSale(_contentService.IsUnlockAll, _openTime);

        if (_isShowSound && soundManager != null)
            soundManager.PlaySfx("ui_popupHide");

        // Stops any voice still playing, such as the opening line, before the closing line.
        soundManager.StopSoundGroup(SoundGroup.Voice);
        _voiceController.PlayVoice(_closeDisappointmentSounds.GetRandomItem(), 60);

        OnHideFromButtonAnimation(callback);
    }

    private void OnEnable()
    {
        _contentService.OnUnlockAll += OnUnlockAll;
    }

    private void OnDisable()
    {
        _contentService.OnUnlockAll -= OnUnlockAll;
    }

    private void OnUnlockAll()
    {
        _popupManager.ClosePopup();
    }

    private void OnShowBaseAnimation(Action callback)
    {
        _window.DOLocalMove(_showedPos, _showTime)
            .SetEase(_showEase)
            .OnComplete(() => callback?.Invoke());
    }

    private void OnShowFromButtonAnimation(Action callback)
    {
        _window.DOLocalMove(_showedPos, _showTime)
            .SetEase(Ease.OutCubic)
            .OnComplete(() => callback?.Invoke());
        _window.DOScale(Vector3.one, _showTime)
            .SetEase(Ease.OutCubic);
    }

    private void OnHideBaseAnimation(Action callback)
    {
        _window.DOLocalMove(_hiddenPos, _hideTime)
            .SetEase(_hideEase)
            .OnComplete(() => callback?.Invoke());
    }

    /// <summary>
    /// DOMove works in world space, matching the world position assigned on show.
    /// </summary>
    private void OnHideFromButtonAnimation(Action callback)
    {
        _window.DOMove(_hideToButtonPos, _hideTime)
            .SetEase(Ease.OutCubic)
            .OnComplete(() => callback?.Invoke());
        _window.DOScale(Vector3.zero, _hideTime)
            .SetEase(Ease.OutCubic);
    }
}
