// Replacement for the NGUI widget classes (outside code that can't be had here): the members the
// scripts call. Nothing is drawn; widgets hold their values.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public float alpha = 1f;
    public int width = 100;
    public Transform anchor;

    /// <summary>Anchors the widget to a target; null leaves it unanchored.</summary>
    public void SetAnchor(Transform target)
    {
        anchor = target;
    }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UIAtlas : MonoBehaviour
{
}

public class UISprite : UIWidget
{
    public string spriteName;
    public UIAtlas atlas;
}
