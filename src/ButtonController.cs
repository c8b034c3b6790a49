using UnityEngine;

/// <summary>
/// A button that, while enabled, sends functionName with its own object to target when clicked.
/// </summary>
public class ButtonController : MonoBehaviour
{
    /// <summary>The object that gets the message.</summary>
    public GameObject target;
    /// <summary>The message sent on a click.</summary>
    public string functionName;

    private bool disabled;

    /// <summary>Lets the button take clicks, or not.</summary>
    public void Enable(bool enable)
    {
        disabled = !enable;
    }

    void OnClick()
    {
        if (!disabled)
            target.SendMessage(functionName, gameObject);
    }
}
