/*
 * One chunk of a parallax row with an editor-set length, able to return itself to the pool it was
 * spawned from.
 */
using UnityEngine;

public class ParallaxLayerChunk : MonoBehaviour
{
    [SerializeField] private float _lenght;
    private GenericPool<ParallaxLayerChunk> _myPool;
    public float Lenght => _lenght;

    public GenericPool<ParallaxLayerChunk> MyPool
    {
        set { _myPool = value; }
    }

    public void Release()
    {
        // A chunk with no pool set, such as one placed in the scene by hand, is left as it is.
        if (_myPool == null)
            return;
        _myPool.ReleaseObject(this);
    }
}
