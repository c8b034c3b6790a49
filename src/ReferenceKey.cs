using UnityEngine;

/// <summary>
/// A key carried on an object, e.g. the planet id of a planet button.
/// </summary>
public class ReferenceKey : MonoBehaviour
{
    /// <summary>The key.</summary>
    public string key;
}
