/*
 * Pooled background seagull. SetParams places it and stores its route and callback, and Fly sends
 * it across. On arrival it returns itself to the pool and then calls back.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class PeacefullSeagullController : SeagullController {
    private Vector3 _startPoint;
    private Vector3 _endPoint;

    private GenericPool<PeacefullSeagullController> _myPool;

    public void SetParams (Vector3 startPoint, Vector3 endPoint, Action onCompleteFly, GenericPool<PeacefullSeagullController> pool) {
        _startPoint = startPoint;
        _endPoint = endPoint;
        _myPool = pool;
        _onCompleteFly = onCompleteFly;

        transform.position = _startPoint;
    }

    public void Fly () {
        Collider.enabled = true;

        // Mathf.Sign gives -1 when the seagull flies left, which mirrors the sprite. Equal x
        // values count as rightward.
        float direction = Mathf.Sign(_endPoint.x - _startPoint.x);

        _seagullObj.localScale = new Vector3(direction, 1, 1);

        // The tween is speed-based, so with _flySpeed 7 the seagull moves at 6.3 to 14 units per
        // second.
        float seagullSpeed = _flySpeed * UnityEngine.Random.Range(0.9f, 2f);

        _flyTweener = transform.DOMove(_endPoint, seagullSpeed).SetSpeedBased().SetEase(Ease.Linear).OnComplete(() => {
            _flyTweener = null;
            // The seagull goes back to the pool before the callback runs, and the spawner uses
            // that callback to free its depth layer.
            _myPool.ReleaseObject(this);
            _onCompleteFly();
        });
    }

    protected override void ButtonAction () {
        if ( _flyTweener != null && _flyTweener.IsPlaying() ) {
            // A tapped seagull speeds off at double rate, and its collider is turned off so it
            // can't be tapped again.
            _flyTweener.timeScale = 2f;
        }

        Collider.enabled = false;
    }

    private event Action _onCompleteFly = () => { };
}
