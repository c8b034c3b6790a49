using UnityEngine;

/// <summary>
/// A stand-in that shows an asset of type T once it is loaded.
/// </summary>
public class BaseProxy<T> : MonoBehaviour where T : Object
{
    /// <summary>Whether the asset may load over several frames.</summary>
    public enum AllowAsync
    {
        Never,
        Always
    }

    /// <summary>Whether the asset may load over several frames.</summary>
    public AllowAsync allowAsync;

    /// <summary>True once the asset asked for is shown.</summary>
    public bool isReady;
}
