using UnityEngine;

/// <summary>
/// A script of which each loaded scene holds one: Instance is the one that woke last and is cleared
/// when it is destroyed.
/// </summary>
public class PerSceneSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = this as T;
    }

    protected virtual void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }
}
