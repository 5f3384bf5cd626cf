/*
 * Drives all parallax layers each LateUpdate with a distance of speed × multiplier × frame time,
 * after Init has given each layer the sign of the speed.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParallaxController : MonoBehaviour {

    [SerializeField] private float _speed;
    [SerializeField] private List<ParallaxBaseLayer> _layers;

    private float _speedMultiplier = 1f;
    private bool _parallaxEnabled = true;
    
    /// <summary>
    /// Only the value is changed here; layers keep the side fixed at Init even if the sign of Speed
    /// later flips.
    /// </summary>
    public float Speed
    {
        get { return _speed; }
        set { _speed = value; }
    }

    public float SpeedMultiplier
    {
        get { return _speedMultiplier; }
        set
        {
            // Negative multipliers are ignored, so the multiplier cannot reverse the scroll.
            if (value < 0f)
                return;
            _speedMultiplier = value;
        }
    }

    public bool ParallaxEnabled
    {
        get { return _parallaxEnabled; }
        set { _parallaxEnabled = value; }
    }

    public void Init()
    {
        _layers.ForEach(obj =>
        {
            // Mathf.Sign returns 1 for 0, so a zero speed sets layers up as scrolling right.
            obj.Init(Mathf.Sign(_speed));
        });
    }

    void LateUpdate () 
    {
        if (_layers.IsNullOrEmpty() || !_parallaxEnabled) 
            return;

	    _layers.ForEach(obj =>
	    {
	        // E.g. speed 5, multiplier 2 at 0.02 s per frame passes distance 0.2 to every layer.
	        obj.Move(_speed * _speedMultiplier * Time.deltaTime);
        });
    }
}
