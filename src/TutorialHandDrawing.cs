/*
 * Loops a tutorial hand in a drawing motion while enabled. The hand sways along local X with
 * ease-in-out while its parent drifts linearly along local Y, both yoyoing forever.
 */
using DG.Tweening;
using UnityEngine;

public class TutorialHandDrawing : MonoBehaviour
{
    [SerializeField] private float _horizontalTarget;
    [SerializeField] private float _verticalTarget;

    [SerializeField] private float _horizontalDuration;
    [SerializeField] private float _verticalDuration;

    [SerializeField] private Transform _parent;
    [SerializeField] private Transform _hand;

    private Tween _tween;

    private void OnEnable()
    {
        StartAnimation();
    }

    private void StartAnimation()
    {
        _hand.DOLocalMoveX(_horizontalTarget, _horizontalDuration)
            .SetLoops(-1, LoopType.Yoyo)
            .SetEase(Ease.InOutSine);
        _parent.DOLocalMoveY(_verticalTarget, _verticalDuration)
            .SetEase(Ease.Linear)
            .SetLoops(-1, LoopType.Yoyo);
    }
    
    /// <summary>
    /// Tweens are killed before positions are zeroed, so they can't overwrite the reset. The next
    /// OnEnable starts again from the origin.
    /// </summary>
    private void ResetPosition()
    {
        _hand.DOKill();
        _parent.DOKill();
        _hand.localPosition = Vector3.zero;
        _parent.localPosition = Vector3.zero;
    }

    private void OnDisable()
    {
        ResetPosition();
    }
}
