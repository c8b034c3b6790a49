using MarvelProtocol.DataModel;
using MarvelProtocol.Profile;
using UnityEngine;

/// <summary>
/// Shows a character: its suit's portrait, the rarity frame and the level.
/// </summary>
public class CharacterInfoDisplay : MonoBehaviour
{
    /// <summary>The suit's portrait.</summary>
    public UISprite portrait;
    /// <summary>The frame of the suit's rarity.</summary>
    public UISprite rarityFrame;
    /// <summary>The character's level.</summary>
    public UILabel level;

    /// <summary>
    /// Shows a party member's character.
    /// </summary>
    public void SetMatchmakingCharacter(CharacterSuitId suitId, Rarity rarity, CharacterState state)
    {
        portrait.spriteName = suitId.Value;
        rarityFrame.spriteName = rarity.ToString();
        level.text = state.Level.ToString();
    }
}
