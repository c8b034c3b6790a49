using UnityEngine;

namespace Library
{
    /// <summary>
    /// GameObject helpers.
    /// </summary>
    public static class GameObjectExtensions
    {
        /// <summary>The object's path from its root, e.g. "Root/Child".</summary>
        public static string PathName(this GameObject go)
        {
            Transform parent = go.transform.parent;
            return parent == null ? go.name : parent.gameObject.PathName() + "/" + go.name;
        }
    }
}
