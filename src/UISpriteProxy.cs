using System;
using UnityEngine;

/// <summary>
/// Shows a sprite of an atlas asset on its UISprite. No atlas art ships here: the sprite takes the
/// sprite name on a blank placeholder at once.
/// </summary>
[RequireComponent(typeof(UISprite))]
public class UISpriteProxy : BaseProxy<UIAtlas>
{
    /// <summary>A sprite by name, in the atlas asset of that name.</summary>
    [Serializable]
    public struct SpriteId
    {
        public string spriteName;
        public string assetName;
    }

    /// <summary>Shows the sprite.</summary>
    public void ChangeAsset(SpriteId sprite)
    {
        ChangeAsset(sprite.spriteName, sprite.assetName);
    }

    /// <summary>Shows the sprite of that name from the atlas asset.</summary>
    public void ChangeAsset(string spriteName, string assetName)
    {
        GetComponent<UISprite>().spriteName = spriteName;
        isReady = true;
    }
}
