using System.Collections;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// A scrolling view seen through the camera on its object: value runs from minValue to maxValue,
/// which is past 0 when the content is longer than the view, and the camera moves down over the
/// content (the object's children) with it.
/// </summary>
[RequireComponent(typeof(Camera))]
public class CamScroller : MonoBehaviour
{
    /// <summary>True once the view has its size (nothing renders here, so at once).</summary>
    public bool validSize = true;
    /// <summary>The scroll position.</summary>
    public float value;
    /// <summary>The top of the scroll range.</summary>
    public float minValue;
    /// <summary>The farthest scroll position.</summary>
    public float maxValue;
    /// <summary>The length of content the view shows.</summary>
    public float viewSize = 500f;
    /// <summary>The length of a page.</summary>
    public float pageAt = 100f;

    /// <summary>The whole pages the view shows (at least 1).</summary>
    public int minVisiblePages
    {
        get { return System.Math.Max(1, (int)(viewSize / pageAt)); }
    }

    /// <summary>Moves at once to the start of the page; not above minValue.</summary>
    public void SetPage(int page)
    {
        JumpToValue(Mathf.Max(minValue, page * pageAt));
    }

    /// <summary>
    /// Waits a frame for the layout under the parent, then gives the view the pane's width: the
    /// size is valid again from then on.
    /// </summary>
    public IEnumerator ResizeAndExpandToFillParent(UIWidget pane, Transform parent)
    {
        validSize = false;
        yield return null;
        viewSize = pane.width;
        validSize = true;
    }

    /// <summary>Sets the range from the top to the lowest child of the content.</summary>
    public void SyncBounds()
    {
        minValue = 0;
        maxValue = 0;
        foreach (Transform child in transform)
            maxValue = Mathf.Max(maxValue, -child.localPosition.y);
    }

    /// <summary>Moves to the position at once.</summary>
    public void JumpToValue(float position)
    {
        value = position;
        Update();
    }

    /// <summary>Moves to the position over a short animation.</summary>
    public void AnimateValue(float position)
    {
        HOTween.To(this, 0.25f, "value", position);
    }

    /// <summary>The camera follows the value.</summary>
    void Update()
    {
        Vector3 at = transform.localPosition;
        transform.localPosition = new Vector3(at.x, -value, at.z);
    }
}
