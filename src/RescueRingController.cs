/*
 * Animates a rescue ring, started either by a tap or by the father cat's OnRescueBegin event. The
 * ring flies along the serialized path points, then fades out and raises its own OnRescueBegin.
 * After a delay it snaps back along the reversed path and fades in again. A tap first hides the
 * hint bubble and disables the ring's and the father's colliders, so neither can be tapped again.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class RescueRingController : AbstractButton
{
    [SerializeField]
    private BubbleController _bubble;

    [SerializeField]
    private List<tk2dBaseSprite> _ringSprites;

    [SerializeField]
    private FatherCatController _fatherCatController;

    [SerializeField]
    private Transform[] _rescueRingPathPoints;

    [SerializeField]
    private float _delayBeforeThrowRescueRing;

    [SerializeField]
    private float _delayBeforeFatherTurnBack;

    public event Action OnRescueBegin;

    protected override void Awake()
    {
        base.Awake();

        // This adds every child sprite, including sprites on this object, to the serialized list,
        // keeping any entries set in the inspector.
        foreach (var sprite in GetComponentsInChildren<tk2dBaseSprite>())
        {
            _ringSprites.Add(sprite);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        _fatherCatController.OnRescueBegin += RescueRingThrow;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        _fatherCatController.OnRescueBegin -= RescueRingThrow;
    }

    protected override void ButtonAction()
    {
        _bubble.HideBubble();
        gameObject.GetComponent<Collider>().enabled = false;
        _fatherCatController.GetComponent<Collider>().enabled = false;
        RescueRingThrow();
    }

    /// <summary>
    /// This does the same as ButtonAction, and neither one calls its base.
    /// </summary>
    protected override void ButtonPressed()
    {
        _bubble.HideBubble();
        gameObject.GetComponent<Collider>().enabled = false;
        _fatherCatController.GetComponent<Collider>().enabled = false;
        RescueRingThrow();
    }

    private void Rescue(Vector3[] rescueRingPath)
    {
        // The reverse works in place on the array the throw tween used, so the return path runs
        // from the end point back to the start.
        Array.Reverse(rescueRingPath);

        HideThing();

        // Plain Invoke, so at least one subscriber is needed.
        OnRescueBegin.Invoke();

        // The 0.01 duration makes the return a near-instant jump after _delayBeforeFatherTurnBack,
        // done while the ring is faded out.
        transform.DOPath(rescueRingPath, 0.01f).SetDelay(_delayBeforeFatherTurnBack).OnStart(() =>
        {
        }).OnComplete(() =>
        {
            ShowThing();
        });
    }

    private void RescueRingThrow()
    {
        var rescueRingThrowPath = new Vector3[_rescueRingPathPoints.Length];

        for (int i = 0; i < _rescueRingPathPoints.Length; i++)
        {
            rescueRingThrowPath[i] = _rescueRingPathPoints[i].position;
        }

        // SetSpeedBased turns 10 into a speed in units per second, so a longer path gives a longer
        // flight.
        transform.DOPath(rescueRingThrowPath, 10f).SetSpeedBased().OnComplete(() =>
        {
            Rescue(rescueRingThrowPath);
        });
    }

    private void ShowThing()
    {
        gameObject.SetActive(true);

        foreach (var ringSprite in _ringSprites)
        {
            ringSprite.SetAlpha(endAlpha: 1f, duration: 0.5f);
        }
    }

    private void HideThing()
    {
        // The object is kept active so the fade can run; the ring stays in the scene, only made
        // transparent.
        gameObject.SetActive(true);

        foreach (var ringSprite in _ringSprites)
        {
            ringSprite.SetAlpha(endAlpha: 0f, duration: 0.5f);
        }
    }
}
