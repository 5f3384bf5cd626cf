/*
 * Overrides popup show and hide with DOTween moves of _window's local position. Each move hands
 * the callback to the tween's completion, so PopupManager's callbacks run only when the slide
 * ends.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Zenject;

/// <summary>
/// A popup whose _window slides from _hiddenPos to _showedPos to show, and back to hide.
/// </summary>
public class PopupScreenWindow : PopupScreen
{
    [Inject] protected SoundManager soundManager;

    [SerializeField] protected Transform _window;
    [SerializeField] protected Vector3 _showedPos = Vector3.zero;
    [SerializeField] protected Vector3 _hiddenPos = new Vector3(0f, -10f, 0f);
    [SerializeField] protected float _showTime = 0.4f;
    [SerializeField] protected float _hideTime = 0.3f;
    [SerializeField] protected Ease _showEase = Ease.OutCubic;
    [SerializeField] protected Ease _hideEase = Ease.InCubic;
    [SerializeField] protected bool _isShowSound = true;

    protected override void OnShow(Action callback)
    {
        if (_isShowSound)
            soundManager.PlaySfx("ui_popupShow");

        // Snapping to _hiddenPos first makes every show start from the hidden place, even if a
        // hide was cut short.
        _window.localPosition = _hiddenPos;
        _window.DOLocalMove(_showedPos, _showTime).SetEase(_showEase).OnComplete(() => callback?.Invoke());
    }

    protected override void OnHide(Action callback)
    {
        if (_isShowSound)
            soundManager.PlaySfx("ui_popupHide");

        // Unlike show, hide has no snap and slides from wherever the window currently is.
        _window.DOLocalMove(_hiddenPos, _hideTime).SetEase(_hideEase).OnComplete(() => callback?.Invoke());
    }
}
