/*
 * Base for tappable treasures. A tap runs ButtonAction, which starts the PlayAnimation coroutine.
 * That coroutine stops the pulse, turns the collider off for the animation, invokes the optional
 * callback and turns the collider back on. Subclasses override PlayAnimation with their own effect
 * and timing.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Zenject;

public class CabinetGrandpaAbstractTreasure : AbstractButton
{
    [Inject] protected GameCycleController _cycleController;

    [SerializeField] private TreasureId _treasureId;

    public TreasureId TreasureId { get => _treasureId; set => _treasureId = value; }

    public virtual void StartAnimation(Action callback = null)
    {
        StartCoroutine(PlayAnimation(callback));
    }

    protected virtual IEnumerator PlayAnimation(Action callback = null)
    {
        StopPulsing();
        SetColliderState(false);

        // Waits one frame, so the callback runs in a later frame than the one that started the
        // animation.
        yield return null;

        callback?.Invoke();
        SetColliderState(true);
    }

    protected override void ButtonAction()
    {
        base.ButtonAction();
        StartAnimation();
    }

    public virtual void Pulsing()
    {
        // Infinite yoyo loops scale to 1.2 and back until StopPulsing kills the tweens.
        transform.DOScale(1.2f, 1f).SetLoops(-1, LoopType.Yoyo);
    }

    public virtual void StopPulsing()
    {
        transform.DOKill();
        transform.localScale = Vector3.one;
    }
}
