/*
 * Lazily creates one shared T through its parameterless constructor on first Instance access, with
 * no locking between threads.
 */
using UnityEngine;

/// <summary>
/// Singleton base.
/// </summary>

public class SingletonBase<T> where T : class,new()
{
    protected static T instance = null;
    protected SingletonBase() {}

    public static T Instance
    {
        get
        {
            if (instance == null)
                instance = new T();
            return instance;
        }
    }
}
