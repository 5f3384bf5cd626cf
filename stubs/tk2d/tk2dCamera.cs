// Stand-in for tk2d (2D Toolkit) cameras: objects and state only, no rendering.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    [SerializeField] private float _zoomFactor = 1f;

    public float ZoomFactor
    {
        get { return _zoomFactor; }
        set { _zoomFactor = value; }
    }

    /// <summary>The Unity camera on this object (added if the object has none).</summary>
    public Camera ScreenCamera
    {
        get
        {
            var camera = GetComponent<Camera>();
            return camera != null ? camera : gameObject.AddComponent<Camera>();
        }
    }

    /// <summary>The visible area in world units around the camera's position: the screen over the zoom.</summary>
    public Rect ScreenExtents
    {
        get
        {
            float width = Screen.width / _zoomFactor, height = Screen.height / _zoomFactor;
            return new Rect(-width / 2f, -height / 2f, width, height);
        }
    }
}

/// <summary>Marks a camera whose layers take UI input; the game only turns it on and off.</summary>
public class tk2dUICamera : MonoBehaviour
{
}
