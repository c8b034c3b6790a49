using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A script of which each loaded scene holds one: Instance is the newest one still there, and
/// destroying it gives back the one before.
/// </summary>
public class PerSceneSingleton<T> : Singleton<T> where T : MonoBehaviour
{
    private static readonly List<T> loaded = new List<T>();

    protected override void Awake()
    {
        base.Awake();
        loaded.Add(this as T);
    }

    protected override void OnDestroy()
    {
        loaded.Remove(this as T);
        Instance = loaded.Count > 0 ? loaded[loaded.Count - 1] : null;
    }
}
