/*
 * Barometer treasure. The arrow adds -360 degrees on local Z, one full turn at linear speed over
 * 2.2 s. The coroutine waits the same 2.2 s before calling back, so the turn is done by then.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Zenject;

public class CabinetGrandpaBarometer : CabinetGrandpaAbstractTreasure
{
    [Inject] private readonly SoundManager _soundManager;

    [SerializeField] private Transform _arrow;

    protected override IEnumerator PlayAnimation(Action callback = null)
    {
        StopPulsing();
        SetColliderState(false);

        _soundManager.PlaySfx("s_grandpa_clock");
        _arrow.DOLocalRotate(Vector3.forward * -360, 2.2f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
        yield return new WaitForSeconds(2.2f);
        callback?.Invoke();

        SetColliderState(true);
    }
}
