/*
 * Builds data models for a popup that adds a sprite to the standard title, message and button
 * fields, and shows that sprite when the popup starts. Both One overloads go through Full, which
 * always sets the scene to ImagePopupScene. The localized overload reads three strings from a
 * single code by appending "_title", "_message" and "_label". Start runs the base setup first,
 * then swaps the image asset.
 */
using System;
using UnityEngine;
using Library;

public class ImagePopupController : MyStandardPopup {
    public UISpriteProxy image;

    public class Model : StandardPopupDataModel {
        public UISpriteProxy.SpriteId image;
    }

    /// <summary>
    /// One-button form: the left label and action stay null, so only the right button is filled.
    /// </summary>
    public static ImagePopupController.Model One(string title, string message, string buttonLabel, UISpriteProxy.SpriteId image, Action buttonAction = null) {
        return Full(title, message, null, null, buttonLabel, buttonAction, image);
    }

    public static ImagePopupController.Model One(string localizationCode, UISpriteProxy.SpriteId image, Action buttonAction = null) {
        TranslateScene ts = PerSceneSingleton<TranslateScene>.Instance;
        return Full(ts.Get(localizationCode + "_title", null), ts.Get(localizationCode + "_message", null), null, null, ts.Get(localizationCode + "_label", null), buttonAction, image);
    }

    public static ImagePopupController.Model Full(string title, string message, string leftLabel, Action leftAction, string rightLabel, Action rightAction, UISpriteProxy.SpriteId image) {
        return new ImagePopupController.Model() {
            scene = SceneRegistry.Scene.ImagePopupScene,
            title = title,
            message = message,
            leftLabel = leftLabel,
            leftAction = leftAction,
            rightLabel = rightLabel,
            rightAction = rightAction,
            image = image
        };
    }

    public override void Start() {
        base.Start();
        Model model = sceneModel as Model;
        // A scene model of any other type, or none, leaves the image asset unchanged.
        if (model == null)
            return;
        image.ChangeAsset(model.image);
    }
}
