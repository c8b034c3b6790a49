using MarvelProtocol.DataModel;
using MarvelProtocol.Profile;
using UnityEngine;

/// <summary>
/// A row of the rewards inbox or of the inventory: a title, a description, a quantity, where the
/// reward came from and an icon.
/// </summary>
public class RewardsEntry : MonoBehaviour
{
    public UILabel title;
    public UILabel description;
    public UILabel quantity;
    public UILabel rewardedFrom;
    public UISpriteProxy icon;

    /// <summary>Sets the title.</summary>
    public void SetCurrencyTitle(string text)
    {
        title.text = text;
    }

    /// <summary>Sets the description.</summary>
    public void SetCurrencyDesc(string text)
    {
        description.text = text;
    }

    /// <summary>Sets the quantity.</summary>
    public void SetQuantity(string text)
    {
        quantity.text = text;
    }

    /// <summary>Sets where the reward came from.</summary>
    public void SetRewardedFrom(string text)
    {
        rewardedFrom.text = text;
    }

    /// <summary>Shows the icon of the thing of this id and type.</summary>
    public void SetReward(string id, RewardType type)
    {
        icon.ChangeAsset(new Reward { RewardId = id, RewardType = type }.spriteId);
    }

    /// <summary>Shows the suit: its character's name as the title, and its icon.</summary>
    public void SetSuit(Profile player, CharacterSuitId suit)
    {
        CharacterSkin skin;
        if (Model.Instance.Skins.TryGetValue(suit.Value, out skin))
            title.text = skin.Character.name;
        SetReward(suit.Value, RewardType.Suit);
    }
}
