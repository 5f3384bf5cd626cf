/*
 * Two-state chest. OpenChest swaps the caps, turns the collider off and raises OnOpen. CloseChest
 * reverses this, raises OnClose and runs the callback stored by the opening call. An auto-closing
 * open schedules CloseChest after _timeAutoClose seconds and keeps taps from acting until it
 * closes.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Zenject;

public class CabinetGrandpaChest : AbstractButton
{
    [Inject] private readonly SoundManager _soundManager;
    /// <summary>
    /// Set by OpenChest and cleared right after CloseChest invokes it, so it runs at most once per
    /// opening.
    /// </summary>
    private Action CloseCallback;

    [SerializeField] private Transform _openCap;
    [SerializeField] private Transform _closeCap;    
    [SerializeField] private float _timeAutoClose;

    private bool _isOpen;   

    public event Action OnOpen = delegate { };
    public event Action OnClose = delegate { };
    private bool _isAvailable = true;
    

    public void OpenChest(bool autoclose, Action closeCallback = null)
    {
        // A repeated open is ignored, so the first opening's callback is kept.
        if (_isOpen) return;

        _soundManager.PlaySfx("s_grandpa_chest");
        CloseCallback = closeCallback;

        // Kills any pulse tween on the chest and restores normal scale before opening.
        transform.DOKill();
        transform.localScale = Vector3.one;

        _isAvailable = false;

        _isOpen = true;
        _closeCap.gameObject.SetActive(false);
        _openCap.gameObject.SetActive(true);
        SetColliderState(false);
        OnOpen();

        if (autoclose)
            Invoke(nameof(CloseChest), _timeAutoClose);
        else
            _isAvailable = true;
    }

    public void CloseChest()
    {
        if (!_isOpen) return;

        // Cancels a pending auto-close so it can't fire again after this close.
        CancelInvoke();

        transform.DOKill();
        transform.localScale = Vector3.one;

        _closeCap.gameObject.SetActive(true);
        _openCap.gameObject.SetActive(false);
        _isAvailable = true;
        _isOpen = false;
        OnClose();

        CloseCallback?.Invoke();
        CloseCallback = null;

        SetColliderState(true);
    }

    protected override void ButtonAction()
    {
        // While an auto-close is pending, taps are ignored.
        if (!_isAvailable) return;
        base.ButtonAction();

        if (_isOpen)
            CloseChest();
        else
            OpenChest(true);
    }
}
