/*
 * One dirt patch on the whale. On Awake it adds its sprite's area to the set. Each FadeOut call
 * lowers its alpha by 0.01, and once the alpha drops to 0.8 or below the segment fades fully,
 * reports its area as cleaned and disables its collider. FinallFade clears it when the set signals
 * completion, without reporting area.
 */
using UnityEngine;

public class WhaleCleaningSegment : MonoBehaviour
{
    private const float _fadeByFrame = 0.01f;

    [SerializeField] protected WhaleCleaningWhaleSet _whaleCleaningWhaleSet;
    [SerializeField] protected tk2dBaseSprite _sprite;

    protected float _area;
    protected bool _isFaded;
    protected Collider _collider;
    protected float _faded = 1;

    private void Awake()
    {
        var bound = _sprite.GetBounds().size;
        _area = bound.x * bound.y;
        _whaleCleaningWhaleSet.AddArea(_area);
        _collider = GetComponent<Collider>();
    }
    private void OnEnable()
    {
        _whaleCleaningWhaleSet.OnFillAll += FinallFade;
    }
    private void OnDisable()
    {
        _whaleCleaningWhaleSet.OnFillAll -= FinallFade;
    }

    public virtual void FadeOut()
    {
        if (_isFaded)
            return;

        // Starting from 1, about 20 calls bring the value to 0.8 and finish the segment.
        _faded -= _fadeByFrame;
        
        if(_faded > 0.8f)
        {
            _sprite.SetAlpha(_faded, 0);
            return;
        }

        _sprite.SetAlpha(0, 0.5f);
        _whaleCleaningWhaleSet.AddFilledArea(_area);
        _collider.enabled = false;
        _isFaded = true;
    }
    public virtual void FinallFade()
    {
        _sprite.SetAlpha(0, 0.5f);
        _collider.enabled = false;
        _isFaded = true;
    }
}
