// Replacement for the NGUI input classes (outside code that can't be had here): toggles, button
// messages, progress bars, text input and event delegates, with the members the scripts call.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback callback;

    public EventDelegate(Callback callback)
    {
        this.callback = callback;
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray())
            d.callback();
    }
}

public class UIToggle : MonoBehaviour
{
    public bool optionCanBeNone;
    public bool value;

    public void Set(bool state)
    {
        value = state;
    }
}

/// <summary>On a click, sends functionName with this object to target (this object when unset).</summary>
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        if (string.IsNullOrEmpty(functionName))
            return;
        (target != null ? target : gameObject).SendMessage(functionName, gameObject);
    }
}

public class UIProgressBar : MonoBehaviour
{
    public float value;
}

public class UIInput : MonoBehaviour
{
    /// <summary>The input whose onChange is running.</summary>
    public static UIInput current;

    public List<EventDelegate> onChange = new List<EventDelegate>();
    public bool isSelected;
    [SerializeField]
    private string text = "";

    /// <summary>Setting a new value raises onChange with this input as current.</summary>
    public string value
    {
        get { return text; }
        set
        {
            if (text == value)
                return;
            text = value;
            UIInput previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }
}
