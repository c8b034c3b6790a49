using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens popups: loads the model's scene, whose popup takes the model when it wakes.
/// </summary>
public static class PopupManager
{
    private static readonly Queue<StandardPopupDataModel> pending = new Queue<StandardPopupDataModel>();

    /// <summary>Loads model.scene and hands the model to its popup.</summary>
    public static void Show(StandardPopupDataModel model)
    {
        pending.Enqueue(model);
        Application.LoadLevelAdditiveAsync(model.scene.ToString());
    }

    /// <summary>The model of the popup being opened, given once; popups load in the order shown.</summary>
    internal static StandardPopupDataModel Take()
    {
        return pending.Count > 0 ? pending.Dequeue() : null;
    }
}
