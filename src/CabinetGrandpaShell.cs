/*
 * Shell treasure. The cap rotates -55 degrees over 0.7 s and stays open for the rest of a 2.5 s
 * wait. It then rotates back, and the callback runs after another 0.7 s.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Zenject;

public class CabinetGrandpaShell : CabinetGrandpaAbstractTreasure
{
    [Inject] private readonly SoundManager _soundManager;

    [SerializeField] private Transform _shellCap;

    protected override IEnumerator PlayAnimation(Action callback = null)
    {
        StopPulsing();
        SetColliderState(false);

        _soundManager.PlaySfx("s_grandpa_pearl");
        _shellCap.DOLocalRotate(Vector3.forward * -55, 0.7f, RotateMode.LocalAxisAdd);
        yield return new WaitForSeconds(2.5f);
        // The equal and opposite relative rotation returns the cap to its starting angle.
        _shellCap.DOLocalRotate(Vector3.forward * 55, 0.7f, RotateMode.LocalAxisAdd);
        yield return new WaitForSeconds(0.7f);

        callback?.Invoke();
        SetColliderState(true);
    }
}
