using System;

/// <summary>
/// What a popup shows: its scene, title, message and up to two buttons with their actions.
/// </summary>
public class StandardPopupDataModel
{
    /// <summary>The popup's scene.</summary>
    public SceneRegistry.Scene scene;

    /// <summary>The title text.</summary>
    public string title;
    /// <summary>The message text.</summary>
    public string message;
    /// <summary>The left button's label; null leaves the slot empty.</summary>
    public string leftLabel;
    /// <summary>What the left button does before the popup closes.</summary>
    public Action leftAction;
    /// <summary>The right button's label; null leaves the slot empty.</summary>
    public string rightLabel;
    /// <summary>What the right button does before the popup closes.</summary>
    public Action rightAction;

    /// <summary>A standard popup with one button, on the right; the left slot is left empty.</summary>
    public static StandardPopupDataModel One(string title, string message, string buttonLabel, Action buttonAction)
    {
        return new StandardPopupDataModel
        {
            scene = SceneRegistry.Scene.StandardPopupScene,
            title = title,
            message = message,
            rightLabel = buttonLabel,
            rightAction = buttonAction
        };
    }
}
