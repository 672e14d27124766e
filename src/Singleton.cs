/*
 * Two singleton bases: Singleton<T> lazily builds a plain object with double-checked locking, and
 * UnitySingleton<T> finds or creates a component and keeps only the first instance that wakes.
 */
using UnityEngine;
public abstract class Singleton<T> where T : new()
{
    private static readonly object _lock = new object();
    private static T _instance;
    public static T Ins
    {
        get
        {
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        // The new() constraint means T needs a public parameterless constructor
                        // even though this base constructor is protected.
                        _instance = new T();
                    }
                }
            }
            return _instance;
        }
    }
    protected Singleton()
    { }
}

public class UnitySingleton<T> : MonoBehaviour where T : Component
{
    private static T _instance;
    public static T Ins
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(T)) as T;
                if (_instance == null)
                {
                    _instance = GameObject.Find("UIRoot").AddComponent<T>();
                }
            }
            return _instance;
        }
    }

    protected virtual void Awake()
    {
        if (_instance == null)
        {
            _instance = this as T;
        }
        else
        {
            // Destroys the whole GameObject of a later duplicate, not just the component.
            Destroy(gameObject);
        }
    }
}
