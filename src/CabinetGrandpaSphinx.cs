/*
 * Sphinx treasure. The hand turns -60 degrees over 0.5 s and back in a two-loop linear yoyo, 1 s
 * in all. This matches the wait before the callback runs.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Zenject;

public class CabinetGrandpaSphinx : CabinetGrandpaAbstractTreasure
{
    [Inject] private readonly SoundManager _soundManager;

    [SerializeField] private Transform _hand;

    protected override IEnumerator PlayAnimation(Action callback = null)
    {
        StopPulsing();
        SetColliderState(false);

        _soundManager.PlaySfx("s_grandpa_sphinx");
        _hand.DOLocalRotate(Vector3.forward * -60, 0.5f, RotateMode.LocalAxisAdd)
            .SetLoops(2, LoopType.Yoyo)
            .SetEase(Ease.Linear);
        yield return new WaitForSeconds(1);

        callback?.Invoke();
        SetColliderState(true);
    }
}
