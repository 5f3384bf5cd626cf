/*
 * Base class for a single persistent instance of T. Instance returns the registered component, or
 * adds a new GameObject named "~" plus the type name when there is none, unless OnDestroy has run.
 * Awake keeps the first instance and marks it DontDestroyOnLoad before calling OnAwake. It
 * destroys the GameObjects of later duplicates.
 */
using UnityEngine;
using Zenject;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    [InjectOptional] protected readonly DiContainer _diContainer;

    private static T _instance;
    /// <summary>
    /// Set by OnDestroy. Once true, Instance stops creating new objects and can return null.
    /// </summary>
    private static bool _isDestroyed;

    public static T Instance
    { 
        get 
        {
            if(_instance == null && !_isDestroyed)
            {
                _instance = new GameObject("~" + typeof(T).Name).AddComponent<T>();
            }
            
            return _instance;
        }
    }

    protected virtual void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }

        _instance = this as T;
        DontDestroyOnLoad(gameObject);
        OnAwake();
    }

    protected virtual void OnDestroy()
    {
        _isDestroyed = true;
        OnReleaseResource();
    }

    protected virtual void OnAwake()
    { }

    protected virtual void OnReleaseResource()
    { }

    public static A GetInstanceAs<A>() where A : T
    {
        // Returns null when the instance is not an A.
        return Instance as A;
    }
}
