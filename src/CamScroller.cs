using UnityEngine;

/// <summary>
/// A scrolling view seen through the camera on its object: the camera moves down over the content
/// (the object's children) from minValue to maxValue.
/// </summary>
[RequireComponent(typeof(Camera))]
public class CamScroller : MonoBehaviour
{
    /// <summary>True once the view has its size (nothing renders here, so at once).</summary>
    public bool validSize = true;
    /// <summary>The top of the scroll range.</summary>
    public float minValue;
    /// <summary>The bottom of the scroll range.</summary>
    public float maxValue;

    /// <summary>Sets the range from the top to the lowest child of the content.</summary>
    public void SyncBounds()
    {
        minValue = 0;
        maxValue = 0;
        foreach (Transform child in transform)
            maxValue = Mathf.Max(maxValue, -child.localPosition.y);
    }

    /// <summary>Moves the camera to the value at once.</summary>
    public void JumpToValue(float value)
    {
        Vector3 at = transform.localPosition;
        transform.localPosition = new Vector3(at.x, -value, at.z);
    }
}
