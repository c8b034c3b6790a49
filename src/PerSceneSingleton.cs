using UnityEngine;

/// <summary>
/// A script of which each loaded scene holds one: Instance is the one that woke last and is cleared
/// when it is destroyed.
/// </summary>
public class PerSceneSingleton<T> : Singleton<T> where T : MonoBehaviour
{
}
