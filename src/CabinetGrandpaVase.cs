/*
 * The mole body moves to the end waypoint in 1 s, then raises its hand by scaling Y to 1. After 3
 * s the hand shrinks back and the body returns to the start waypoint. The final 1.5 s wait covers
 * the 0.5 s shrink plus the 1 s return before the callback runs, and colliders stay off
 * throughout.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Zenject;

public class CabinetGrandpaVase : CabinetGrandpaAbstractTreasure
{
    [Inject] private readonly SoundManager _soundManager;
    [SerializeField] private Transform _moleBody;
    [SerializeField] private Transform _moleHand;
    [SerializeField] private Transform _startWp;
    [SerializeField] private Transform _endWp;

    protected override IEnumerator PlayAnimation(Action callback = null)
    {
        StopPulsing();
        SetColliderState(false);
        _soundManager.PlaySfx("s_grandpa_mole");
        _moleBody.DOMove(_endWp.position, 1).OnComplete(() => { _moleHand.DOScaleY(1f, 0.5f); });
        yield return new WaitForSeconds(3f);
        _moleHand.DOScaleY(0, 0.5f)
            .OnComplete(() => { _moleBody.DOMove(_startWp.position, 1); });
        yield return new WaitForSeconds(1.5f);

        callback?.Invoke();
        SetColliderState(true);
    }
}
