/*
 * Cannon treasure. The flag flies to the end waypoint and grows to full scale in 0.2 s, then holds
 * for 2 s. It then returns to the start waypoint and shrinks to zero over 0.5 s.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Zenject;

public class CabinetGrandpaCannon : CabinetGrandpaAbstractTreasure
{
    [Inject] private readonly SoundManager _soundManager;
    [SerializeField] private Transform _startWp;
    [SerializeField] private Transform _endWp;
    [SerializeField] private Transform _flag;

    protected override IEnumerator PlayAnimation(Action callback = null)
    {
        StopPulsing();
        SetColliderState(false);

        _soundManager.PlaySfx("s_grandpa_cannon");
        _flag.DOMove(_endWp.position, 0.2f);
        _flag.DOScale(1, 0.2f);
        yield return new WaitForSeconds(2);
        _flag.DOMove(_startWp.position, 0.5f);
        _flag.DOScale(0, 0.5f);

        // The callback fires as soon as the return tweens start, not after their 0.5 s ends.
        callback?.Invoke();

        SetColliderState(true);
    }
}
