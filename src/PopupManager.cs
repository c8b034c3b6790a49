using UnityEngine;

/// <summary>
/// Opens popups: loads the model's scene, whose popup takes the model when it wakes.
/// </summary>
public static class PopupManager
{
    private static StandardPopupDataModel pending;

    /// <summary>Loads model.scene and hands the model to its popup.</summary>
    public static void Show(StandardPopupDataModel model)
    {
        pending = model;
        Application.LoadLevelAdditiveAsync(model.scene.ToString());
    }

    /// <summary>The model of the popup being opened, given once.</summary>
    internal static StandardPopupDataModel Take()
    {
        StandardPopupDataModel model = pending;
        pending = null;
        return model;
    }
}
