/*
 * Food chunks shown during cooking. MoveToCook fades a chunk in and, after its own delay, flies it
 * scaled to the target point. MoveToStart fades it out and snaps it back once it is invisible.
 */
using DG.Tweening;
using UnityEngine;

public class FoodChunkController : MonoBehaviour {
    [SerializeField] private ChasingAwaySeagullsMinigameController _chasingAwaySeagullsMinigameController;
    [SerializeField] private tk2dSprite _chunkSprite;
    [SerializeField] private Transform _targetPoint;
    [SerializeField] private Vector3 _targetPointOffset;

    [SerializeField] private float _targetChunkScale;
    [SerializeField] private float _delayBeforeStart;

    private Vector3 _startPoint;

    void Start () {
        // Remembers the sprite's scene position so MoveToStart can return to it.
        _startPoint = _chunkSprite.transform.position;
    }

    public void MoveToCook () {
        _chunkSprite.SetAlpha(1, 0.5f, null);
        _chunkSprite.transform.DOScale(_targetChunkScale, 1f).SetDelay(_delayBeforeStart);
        _chunkSprite.transform.DOMove(_targetPoint.position + _targetPointOffset, 1f).SetDelay(_delayBeforeStart);
    }

    public void MoveToStart () {
        _chunkSprite.SetAlpha(0, 0.1f).OnComplete(() => {
            // Near-zero durations snap the position and scale back after the fade, so the reset is
            // not seen.
            _chunkSprite.transform.DOMove(_startPoint, 0.01f);

            _chunkSprite.transform.DOScale(1f, 0.01f);
        });
    }
}
