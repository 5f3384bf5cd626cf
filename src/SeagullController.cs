/*
 * Shared tappable base for seagulls, holding the animator, the mirrored sprite root, the fly speed
 * and the current flight tween.
 */
using DG.Tweening;
using UnityEngine;

public class SeagullController : AbstractButton {
    [SerializeField] protected Animator _animator;
    [SerializeField] protected Transform _seagullObj;
    [SerializeField] protected float _flySpeed = 7f;

    protected Tweener _flyTweener;
}
