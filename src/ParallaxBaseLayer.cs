/*
 * Keeps one parallax row of pooled chunks filling the camera's width along x. Init fixes the
 * scroll side and fills the view once; each Move shifts all chunks, returns at most one chunk that
 * has left the view and spawns at most one new chunk at the row's growing end. Chunks are kept in
 * spawn order, with the oldest first, and each chunk's x is its left edge with Lenght extending
 * right.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

public class ParallaxBaseLayer : MonoBehaviour
{
    [SerializeField] protected Transform _startSpawnPoint;
    [SerializeField] protected List<ParallaxLayerChunk> _chunkPrefabs;
    [SerializeField] protected tk2dCamera _layerCamera;
    [SerializeField] protected float _speedModifier = 1f;
    /// <summary>
    /// One pool per prefab, in the same order as _chunkPrefabs; SpawnNewChunk picks among them at
    /// random.
    /// </summary>
    protected readonly List<GenericPool<ParallaxLayerChunk>> _chunksInPools = new List<GenericPool<ParallaxLayerChunk>>();
    private readonly List<ParallaxLayerChunk> _spawnedObjectsInLayer = new List<ParallaxLayerChunk>();
    [Inject] private DiContainer _container;

    private float _side;
    public tk2dCamera LayerCamera => _layerCamera;

    //Must be call only one, use like a constructor
    public void Init(float side)
    {
        // Side is the controller's speed sign times this layer's modifier sign, e.g. speed 5 with
        // modifier -0.5 gives -1, so the row grows leftward.
        _side = side * Mathf.Sign(_speedModifier);

        // Each pool is built with the DI container, the prefab's game object, 1 and this
        // transform.
        _chunkPrefabs.ForEach(obj => _chunksInPools.Add(new GenericPool<ParallaxLayerChunk>(_container, obj.gameObject, 1, transform)));

        // Positive side: spawn until the last chunk's right edge reaches the view's right edge.
        // With the start at x 0, chunk length 10, camera at 0 and width 30, chunks go at 0 and 10
        // and stop at 20 ≥ 15.
        if (_side > 0f)
        {
            do
            {
                SpawnNewChunk();
            } while (_spawnedObjectsInLayer.Last().transform.position.x + _spawnedObjectsInLayer.Last().Lenght <
                     _layerCamera.transform.position.x + _layerCamera.ScreenExtents.width / 2);
        }
        else
        {
            // Negative side: the row grows leftward and keeps spawning while the last chunk's
            // right edge is still right of the view's left edge.
            do
            {
                SpawnNewChunk();
            } while (_spawnedObjectsInLayer.Last().transform.position.x + _spawnedObjectsInLayer.Last().Lenght >
                     _layerCamera.transform.position.x - _layerCamera.ScreenExtents.width / 2);
        }
    }

    private void SpawnNewChunk()
    {
        var pool = _chunksInPools.GetRandomItem();
        var chunk = pool.GetObjectFromPool();
        // The chunk keeps its pool so Release can later return it to the right one.
        chunk.MyPool = pool;

        if (_spawnedObjectsInLayer.IsNullOrEmpty())
        {
            // The first chunk goes at the start point; later ones take y and z from it and x from
            // the last chunk.
            chunk.transform.position = _startSpawnPoint.position;
            _spawnedObjectsInLayer.Add(chunk);
            return;
        }

        var lastObject = _spawnedObjectsInLayer.Last();
        // Going right, the new chunk starts at the last one's right edge; going left, it ends at
        // the last one's left edge, so its own length is subtracted.
        var newX = lastObject.transform.position.x + (_side > 0 ? lastObject.Lenght : -chunk.Lenght);
        chunk.transform.position = new Vector3(newX, _startSpawnPoint.position.y, _startSpawnPoint.position.z);
        _spawnedObjectsInLayer.Add(chunk);
    }

    public virtual void Move(float distance)
    {
        if (_spawnedObjectsInLayer.IsNullOrEmpty())
            return;
        
        // Positive distance times a positive modifier moves chunks left; a negative product moves
        // them right.
        var moveDiff = Vector3.left * distance * _speedModifier;
        _spawnedObjectsInLayer.ForEach(obj =>
        {
            obj.transform.position += moveDiff;
        });

        var firstObject = _spawnedObjectsInLayer.First();
        // Both ends are read before any removal, so a one-chunk row uses the same chunk for both
        // tests.
        var lastObject = _spawnedObjectsInLayer.Last();
        if (_side > 0)
        {
            // Recycles the oldest chunk once its right edge passes the view's left edge.
            if (firstObject.transform.position.x + firstObject.Lenght < _layerCamera.transform.position.x - _layerCamera.ScreenExtents.width / 2f)
            {
                firstObject.Release();
                _spawnedObjectsInLayer.RemoveAt(0);
            }

            if (lastObject.transform.position.x + lastObject.Lenght < _layerCamera.transform.position.x + _layerCamera.ScreenExtents.width / 2f)
            {
                SpawnNewChunk();
            }
        }
        else
        {
            // On the leftward side the oldest chunk is the rightmost and is recycled once its left
            // edge passes the view's right edge.
            if (firstObject.transform.position.x > _layerCamera.transform.position.x + _layerCamera.ScreenExtents.width / 2f)
            {
                firstObject.Release();
                _spawnedObjectsInLayer.RemoveAt(0);
            }

            if (lastObject.transform.position.x + lastObject.Lenght > _layerCamera.transform.position.x - _layerCamera.ScreenExtents.width / 2f)
            {
                SpawnNewChunk();
            }
        }
    }
}
