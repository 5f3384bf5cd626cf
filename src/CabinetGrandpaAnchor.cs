/*
 * Anchor treasure. It plays its sound and runs the gold sprite's alpha tween as a two-loop yoyo.
 * After 1.5 s it runs the callback and turns the collider back on.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Zenject;

public class CabinetGrandpaAnchor : CabinetGrandpaAbstractTreasure
{
    [Inject] private readonly SoundManager _soundManager;
    [SerializeField] private tk2dBaseSprite _goldSprite;

    protected override IEnumerator PlayAnimation(Action callback = null)
    {
        StopPulsing();
        SetColliderState(false);

        _soundManager.PlaySfx("s_grandpa_anchor");
        _goldSprite.SetAlpha(1, .7f).SetLoops(2, LoopType.Yoyo);
        yield return new WaitForSeconds(1.5f);

        callback?.Invoke();
        SetColliderState(true);

    }
}
