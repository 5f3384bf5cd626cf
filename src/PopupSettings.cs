/*
 * Settings popup whose contents appear and disappear in staged DOTween sequences. OnEnable resets
 * everything to hidden and picks the authors block that fits the screen aspect. Showing fades in
 * the background, then scales up buttons, then fades in texts, each in 0.25 s, and hiding runs the
 * same stages in reverse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using Zenject;

public class PopupSettings : PopupScreenFullscreen
{
    private const float _stepTime = .25f;

    [Space(10), Header("Popup settings")] [SerializeField]
    private Transform _authors4x3;
    [SerializeField] private Transform _authors16x9;
    [SerializeField] private List<Transform> _buttons;
    [SerializeField] private List<TextMeshPro> _texts;

    [Inject] private VoiceController _voiceController;

    protected override void OnShow(Action callback)
    {
        _voiceController.PlayVoice("v_popupSettings", 25, null);
        var seq = DOTween.Sequence();
        // Only the background fade is part of the sequence; the button and text tweens start from
        // callbacks and run on their own.
        seq.Append(mainBG.SetAlpha(1f, _stepTime).SetEase(Ease.OutCubic));
        seq.AppendCallback(() =>
        {
            _buttons.ForEach(obj => obj.DOScale(Vector3.one, _stepTime).SetEase(Ease.OutCubic));
        });
        // The interval waits for the button tweens started by the callback, as the sequence does
        // not track them.
        seq.AppendInterval(_stepTime);
        seq.AppendCallback(() =>
        {
            _texts.ForEach(obj => obj.SetAlpha(1f, _stepTime).SetEase(Ease.OutCubic));
        });
        seq.AppendInterval(_stepTime);
        // The caller's callback comes about 0.75 s after show starts.
        seq.AppendCallback(() => { callback?.Invoke(); });
        seq.Play();
    }

    protected override void OnHide(Action callback)
    {
        var seq = DOTween.Sequence();
        seq.AppendCallback(() =>
        {
            _texts.ForEach(obj => obj.SetAlpha(0f, _stepTime).SetEase(Ease.InCubic));
        });
        seq.AppendInterval(_stepTime);
        seq.AppendCallback(() =>
        {
            _buttons.ForEach(obj => obj.DOScale(Vector3.zero, _stepTime).SetEase(Ease.InCubic));
        });
        seq.AppendInterval(_stepTime);
        // With the extra 0.1 s below, the hide callback comes about 0.85 s after hide starts.
        seq.Append(mainBG.SetAlpha(0f, _stepTime).SetEase(Ease.InCubic));
        seq.AppendInterval(.1f);
        seq.AppendCallback(() => { callback?.Invoke(); });
        seq.Play();
    }

    private void OnEnable()
    {
        // Resets to the hidden state so OnShow always animates from zero.
        mainBG.SetAlpha(0f);
        _buttons.ForEach(obj => obj.localScale = Vector3.zero);
        _texts.ForEach(obj => obj.SetAlpha(0f));

        switch (DeviceInfo.DeviceAspectRatio)
        {
            // Both 2:1 and 16:9 use the wide authors block; every other ratio uses the 4:3 one.
            case DeviceAspectRatio.ratio_2x1:
            case DeviceAspectRatio.ratio_16x9:
                _authors4x3.gameObject.SetActive(false);
                _authors16x9.gameObject.SetActive(true);
                break;
            default:
                _authors4x3.gameObject.SetActive(true);
                _authors16x9.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Editor helper that refills both lists from all children, inactive ones included; buttons are
    /// the transforms of tk2dUIItem components.
    /// </summary>
    [ContextMenu("Find all buttons and texts")]
    private void FindAllButtonsAndTexts()
    {
        _texts = GetComponentsInChildren<TextMeshPro>(true).ToList();
        _buttons = GetComponentsInChildren<tk2dUIItem>(true).Select(obj => obj.transform).ToList();
    }
}
