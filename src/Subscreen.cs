using UnityEngine;

/// <summary>
/// A screen of which one is loaded at a time: Instance names it while it lives.
/// </summary>
public class Subscreen<T> : MonoBehaviour where T : MonoBehaviour
{
    /// <summary>The loaded screen, or null.</summary>
    public static T Instance { get; protected set; }
}
