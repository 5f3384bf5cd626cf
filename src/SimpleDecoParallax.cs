/*
 * Scrolls a decoration layer along x by _offsetY at constant speed, jumping back to its start on
 * each loop, without end; the tween is speed-based, so _speed is in units per second.
 */
using UnityEngine;
using DG.Tweening;

public class SimpleDecoParallax : MonoBehaviour {
    [SerializeField]
    private Transform _movingLayer;

    [SerializeField]
    private float _speed;

    [SerializeField]
    private float _offsetY;

    private void Start() {
        _movingLayer.DOLocalMoveX(_movingLayer.localPosition.x + _offsetY, _speed).SetSpeedBased().SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
    }
}
