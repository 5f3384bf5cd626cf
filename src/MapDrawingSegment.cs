/*
 * Registers its sprite's bounding area with the map set on Awake, then reports that area as filled
 * on the first FadeIn while fading the sprite in. The _isFaded flag stops repeated ray hits from
 * counting the segment twice.
 */
using UnityEngine;

public class MapDrawingSegment : MonoBehaviour
{
    [SerializeField]
    private MapDrawingMapSet _mapDrawingMapSet;

    [SerializeField]
    private tk2dBaseSprite _sprite;

    private float _area;

    private bool _isFaded;

    private void Awake()
    {
        var size = _sprite.GetBounds().size;
        _area = size.x * size.y;
        _sprite.SetAlpha(0);
        _mapDrawingMapSet.AddArea(_area);
    }

    public void FadeIn()
    {
        if (_isFaded)
        {
            return;
        }
        _mapDrawingMapSet.AddFilledArea(_area);
        _sprite.SetAlpha(1, 1);
        _isFaded = true;
    }
}
