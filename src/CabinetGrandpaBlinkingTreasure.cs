/*
 * Chest-held treasure whose blink transforms pulse while the chest is open and disappear when it
 * closes.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class CabinetGrandpaBlinkingTreasure : CabinetGrandpaTreasureInChest
{
    [SerializeField] private List<Transform> _blinks;

    protected override void ChestOpen()
    {
        // Each blink starts 0.1 s after the previous one, so the third waits 0.2 s and the pulses
        // stagger.
        float delta = 0;
        _blinks.ForEach(a =>
        {
            a.DOScale(1, 0.3f).SetDelay(delta).SetLoops(-1, LoopType.Yoyo);
            delta += 0.1f;
        });
    }

    protected override void ChestClose()
    {
        _blinks.ForEach(a =>
        {
            a.DOKill();
            // Zero scale hides the blinks until the next open restarts their tweens.
            a.localScale = Vector3.zero;
        });
    }
}
