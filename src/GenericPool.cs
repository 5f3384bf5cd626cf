using System.Collections.Generic;
using UnityEngine;
using Zenject;

/// <summary>
/// Prefab instances made through the container (so they get their injections), handed out and
/// taken back. Free instances wait inactive under the parent.
/// </summary>
public class GenericPool<T> where T : Component
{
    private readonly DiContainer _container;
    private readonly GameObject _prefab;
    private readonly Transform _parent;
    private readonly List<T> _free = new List<T>();
    private readonly List<T> _active = new List<T>();

    public GenericPool(DiContainer container, GameObject prefab, int initialCount, Transform parent)
    {
        _container = container;
        _prefab = prefab;
        _parent = parent;
        for (int i = 0; i < initialCount; i++)
        {
            _free.Add(Create());
        }
    }

    /// <summary>
    /// A free instance, or a new one when none is free.
    /// </summary>
    public T GetObjectFromPool(bool activate = true)
    {
        T item;
        if (_free.Count > 0)
        {
            item = _free[0];
            _free.RemoveAt(0);
        }
        else
        {
            item = Create();
        }

        _active.Add(item);
        item.gameObject.SetActive(activate);
        return item;
    }

    public void ReleaseObject(T item)
    {
        if (!_active.Remove(item)) return;
        item.gameObject.SetActive(false);
        item.transform.SetParent(_parent);
        _free.Add(item);
    }

    /// <summary>
    /// A copy, so instances can be released while it is walked.
    /// </summary>
    public List<T> GetAllActiveObjects()
    {
        return new List<T>(_active);
    }

    private T Create()
    {
        var item = _container.InstantiatePrefabForComponent<T>(_prefab, _parent);
        item.gameObject.SetActive(false);
        return item;
    }
}
