/*
 * A segment cleared in one touch. It flies outward along a curved path while fading over 1 s, and
 * reports its area at once.
 */
using DG.Tweening;
using UnityEngine;

public class WhaleCleaningShell : WhaleCleaningSegment
{
    public override void FadeOut()
    {
        if (_isFaded)
            return;

        var point1 = transform.localPosition + Vector3.right * 5f * Mathf.Sign(transform.localPosition.x) + Vector3.up * -2.5f;
        var point2 = transform.localPosition + Vector3.up * 1f + Vector3.right * Mathf.Sign(point1.x) * 2.5f;

        transform.DOLocalPath(new Vector3[] { point2, point1 }, 1, PathType.CatmullRom).SetLookAt(Vector3.right).SetEase(Ease.Linear);
        _sprite.SetAlpha(0, 1f).SetEase(Ease.Linear);
        _whaleCleaningWhaleSet.AddFilledArea(_area);

        _collider.enabled = false;
        _isFaded = true;
    }
}
