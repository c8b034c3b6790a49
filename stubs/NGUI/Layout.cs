// Replacement for NGUI's table and grid layout (outside code that can't be had here): Reposition
// places the active children in their order, one cell apart.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
                child.localPosition = new Vector3(cellWidth * i++, 0f, 0f);
        }
    }
}

public class UITable : MonoBehaviour
{
    public float cellHeight = 100f;

    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
                child.localPosition = new Vector3(0f, -cellHeight * i++, 0f);
        }
    }
}

public static class NGUITools
{
    public static T AddMissingComponent<T>(GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        return component != null ? component : go.AddComponent<T>();
    }
}
