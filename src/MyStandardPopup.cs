using System;
using UnityEngine;

/// <summary>
/// A popup with a title, a message and two buttons (their UIButtonMessages send OnLeft and OnRight
/// here). A button runs its action and closes the popup; a button without a label is hidden.
/// </summary>
public class MyStandardPopup : MonoBehaviour
{
    /// <summary>Shows the title.</summary>
    public UILabel title;
    /// <summary>Shows the message.</summary>
    public UILabel message;
    /// <summary>The left button's label, on the button.</summary>
    public UILabel leftLabel;
    /// <summary>The right button's label, on the button.</summary>
    public UILabel rightLabel;

    /// <summary>The model PopupManager.Show opened this popup with.</summary>
    public StandardPopupDataModel sceneModel;

    void Awake()
    {
        sceneModel = PopupManager.Take();
    }

    /// <summary>Fills the labels from the model.</summary>
    public virtual void Start()
    {
        title.text = sceneModel.title;
        message.text = sceneModel.message;
        SetButton(leftLabel, sceneModel.leftLabel);
        SetButton(rightLabel, sceneModel.rightLabel);
    }

    /// <summary>Sent by the left button.</summary>
    public void OnLeft()
    {
        Close(sceneModel.leftAction);
    }

    /// <summary>Sent by the right button.</summary>
    public void OnRight()
    {
        Close(sceneModel.rightAction);
    }

    private static void SetButton(UILabel label, string text)
    {
        label.text = text;
        label.gameObject.SetActive(text != null);
    }

    private void Close(Action action)
    {
        if (action != null)
            action();
        Destroy(gameObject);
    }
}
