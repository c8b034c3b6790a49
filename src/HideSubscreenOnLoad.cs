using UnityEngine;

/// <summary>
/// Keeps a subscreen hidden (its widget at alpha 0) from load until Show.
/// </summary>
[RequireComponent(typeof(UIWidget))]
public class HideSubscreenOnLoad : MonoBehaviour
{
    void Awake()
    {
        GetComponent<UIWidget>().alpha = 0;
    }

    /// <summary>Shows the subscreen.</summary>
    public void Show()
    {
        GetComponent<UIWidget>().alpha = 1;
    }

    /// <summary>Shows the subscreen hidden under the screen's object, if any.</summary>
    public static void Show(GameObject screen)
    {
        HideSubscreenOnLoad hidden = screen.GetComponentInChildren<HideSubscreenOnLoad>();
        if (hidden != null)
            hidden.Show();
    }
}
