using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Scrolls a list: value runs from 0 to maxValue, which is past 0 when the content is longer than
/// the view.
/// </summary>
public class CamScroller : MonoBehaviour
{
    /// <summary>The scroll position.</summary>
    public float value;
    /// <summary>The farthest scroll position.</summary>
    public float maxValue;
    /// <summary>The length of content the view shows.</summary>
    public float viewSize = 500f;

    /// <summary>Moves to the position at once.</summary>
    public void JumpToValue(float position)
    {
        value = position;
    }

    /// <summary>Moves to the position over a short animation.</summary>
    public void AnimateValue(float position)
    {
        HOTween.To(this, 0.25f, "value", position);
    }
}
