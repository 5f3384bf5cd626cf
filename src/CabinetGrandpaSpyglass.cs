/*
 * Collapses the spyglass and extends it again with colliders off. The first part slides to its
 * parent's origin, then the second, and after a hold they return in reverse order, with a sound at
 * each stage. Each original position is saved just before its move so the return restores it.
 * Waits match the 0.5 s tweens, except the 1.5 s wait, which leaves a 1 s hold.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Zenject;

public class CabinetGrandpaSpyglass : CabinetGrandpaAbstractTreasure
{
    [Inject] private readonly SoundManager _soundManager;
    [SerializeField] private Transform _part1;
    [SerializeField] private Transform _part2;

    protected override IEnumerator PlayAnimation(Action callback = null)
    {
        StopPulsing();
        SetColliderState(false);
        _soundManager.PlaySfx("s_grandpa_spyglass");
        var part1Pos = _part1.localPosition;
        _part1.DOLocalMove(Vector3.zero, 0.5f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(0.5f);
        var part2Pos = _part2.localPosition;
        _part2.DOLocalMove(Vector3.zero, 0.5f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(1.5f);
        _soundManager.PlaySfx("s_grandpa_spyglass");
        _part2.DOLocalMove(part2Pos, 0.5f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(0.5f);
        _part1.DOLocalMove(part1Pos, 0.5f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(0.5f);

        callback?.Invoke();
        SetColliderState(true);
    }
}
