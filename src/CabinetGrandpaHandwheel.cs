/*
 * Handwheel treasure. The parent adds +360 degrees on local Z, one full linear turn over 2 s. The
 * coroutine waits the same 2 s before calling back and turning the collider on.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Zenject;

public class CabinetGrandpaHandwheel : CabinetGrandpaAbstractTreasure
{
    [Inject] private readonly SoundManager _soundManager;

    [SerializeField] private Transform _parent;

    protected override IEnumerator PlayAnimation(Action callback = null)
    {
        StopPulsing();
        SetColliderState(false);

        _soundManager.PlaySfx("s_grandpa_wheel");
        _parent.DOLocalRotate(Vector3.forward * 360, 2f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
        yield return new WaitForSeconds(2);
        callback?.Invoke();

        SetColliderState(true);
    }
}
