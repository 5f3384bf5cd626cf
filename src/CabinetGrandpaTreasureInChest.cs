/*
 * Treasure kept inside a CabinetGrandpaChest. Starting its animation just opens the chest with
 * auto-close and hands over the callback, which the chest runs when it closes. Subclasses react
 * through ChestOpen and ChestClose. Taps on the treasure do nothing, and pulsing scales the chest.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class CabinetGrandpaTreasureInChest : CabinetGrandpaAbstractTreasure
{
    [SerializeField] private CabinetGrandpaChest _chest;

    private bool _chestIsOpened;

    private void OnEnable()
    {
        // Subscribed only while enabled, and removed in OnDisable, so a disabled treasure doesn't
        // react to the chest.
        _chest.OnOpen += ChestOpen;
        _chest.OnClose += ChestClose;
    }

    private void OnDisable()
    {
        _chest.OnOpen -= ChestOpen;
        _chest.OnClose -= ChestClose;
    }

    public override void StartAnimation(Action callback = null)
    {
        _chest.OpenChest(true, callback);
    }

    protected virtual void ChestOpen()
    { }

    protected virtual void ChestClose()
    { }

    protected override void ButtonAction()
    { }

    public override void Pulsing()
    {
        _chest.transform.DOScale(1.2f, 1f).SetLoops(-1, LoopType.Yoyo);
    }
}
