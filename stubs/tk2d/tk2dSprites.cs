// Stand-in for tk2d (2D Toolkit) sprites: objects and state only, no rendering.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    [SerializeField] private Color _color = Color.white;

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    /// <summary>
    /// Local bounds of the sprite. With no art, the box collider on the sprite stands for its mesh;
    /// without one the sprite is a blank unit square.
    /// </summary>
    public Bounds GetBounds()
    {
        var box = GetComponent<BoxCollider>();
        return box != null ? new Bounds(box.center, box.size) : new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
    [SerializeField] private Vector2 _dimensions = new Vector2(50f, 50f);

    public Vector2 dimensions
    {
        get { return _dimensions; }
        set { _dimensions = value; }
    }
}

public class tk2dTiledSprite : tk2dBaseSprite
{
    [SerializeField] private Vector2 _dimensions = new Vector2(50f, 50f);

    public Vector2 dimensions
    {
        get { return _dimensions; }
        set { _dimensions = value; }
    }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    private string _playingClip;

    public void Play(string name)
    {
        _playingClip = name;
    }

    public void StopAndResetFrame()
    {
        _playingClip = null;
    }
}
