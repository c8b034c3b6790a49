using UnityEngine;

/// <summary>
/// A script of which one instance runs at a time: Instance is set in Awake and cleared when that
/// instance is destroyed. Subclasses derive from Singleton of themselves, so X.Instance and
/// Singleton&lt;X&gt;.Instance name the same object.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance { get; protected set; }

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
