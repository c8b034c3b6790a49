using System.Collections.Generic;
using MarvelProtocol.DataModel;

namespace MarvelProtocol.Profile
{
    /// <summary>
    /// Module id of the profile messages.
    /// </summary>
    public static class ProfileConstants
    {
        public const int moduleId = 2;
    }

    /// <summary>
    /// A player's profile as the lobby server keeps it.
    /// </summary>
    public class Profile
    {
        public long PlayerId;
        public string GamerTag;
        /// <summary>The ids of the characters in the player's squad, the leader first.</summary>
        public List<string> Squad = new List<string>();
        /// <summary>The suit each character wears, by character id.</summary>
        public Dictionary<string, string> Suits = new Dictionary<string, string>();

        /// <summary>The suit the character wears.</summary>
        public CharacterSuitId SuitForCharacter(CharacterId character)
        {
            return (CharacterSuitId)Suits[character.Value];
        }

        /// <summary>The balance of each currency and item, by id.</summary>
        public Dictionary<string, int> Currencies = new Dictionary<string, int>();
        /// <summary>The player's unclaimed rewards, by notification id.</summary>
        public Dictionary<string, Notification> Notifications = new Dictionary<string, Notification>();

        /// <summary>The player's mastery level.</summary>
        public int MissionMasteryLevel;
        /// <summary>The player's progress on each planet, by planet id.</summary>
        public Dictionary<string, MissionProgress> MissionProgress = new Dictionary<string, MissionProgress>();

        /// <summary>The balance of the currency; 0 when the player has none.</summary>
        public int GetCurrency(CurrencyId id)
        {
            int balance;
            Currencies.TryGetValue(id.Value, out balance);
            return balance;
        }
    }

    /// <summary>
    /// A player's progress on a planet, as its mission unlock of a season and level asks.
    /// </summary>
    public class MissionProgress
    {
        public string PlanetId;
        public string SeasonId;
        public bool IsBossPlanet;
        public double EpMultiplier;
        public int MasteryLevel;
        public int WinsRequired;
        public int PlayerWins;
        public bool Locked;
    }

    /// <summary>
    /// Sent by the lobby server when the local player's profile changed.
    /// </summary>
    public class ProfileUpdate
    {
        public Profile Profile;
    }

    /// <summary>
    /// Asks the lobby server to check a new gamer tag and, unless ValidateOnly, to save it.
    /// </summary>
    public class GamerTagSetRequest
    {
        public string Text;
        /// <summary>The two-letter language of the player.</summary>
        public string Lang;
        public bool ValidateOnly;
    }

    /// <summary>
    /// The lobby server's answer to a gamer tag: on failure, the translation key of the reason and
    /// its parameter; GamerTag is the tag saved, when one was.
    /// </summary>
    public class GamerTagSetResponse
    {
        public bool Success;
        public string MsgCode;
        public string MsgParameter;
        public string GamerTag;
    }

    /// <summary>
    /// What other players see of a player: the tag and, for each squad character, the suit, its
    /// best rarity and the character's state.
    /// </summary>
    public class PlayerDetails
    {
        public long PlayerId;
        public string GamerTag;
        public List<string> ActiveSkinIds;
        public List<DataModel.Rarity> MaxSkinRarities;
        public List<CharacterState> CharacterState;
    }

    /// <summary>
    /// A character's progress.
    /// </summary>
    public class CharacterState
    {
        public int Level;
    }

    /// <summary>How a reward came to the player.</summary>
    public enum RewardSituation
    {
        None,
        NewChar,
        NewSuitHigherRarity,
        NewSuitLowerRarity,
        SkillLevelUp,
        ConvertedToISO8
    }

    /// <summary>What the player is given: the id and type of the thing and how many.</summary>
    public class Reward
    {
        public string RewardId;
        public RewardType RewardType;
        public int RewardValue;
        public RewardSituation MainSituation;

        /// <summary>The icon of the rewarded thing from the data model, or the default icon.</summary>
        public UISpriteProxy.SpriteId spriteId
        {
            get
            {
                Model model = Model.Instance;
                Currency currency;
                CurrencyItem item;
                CharacterXpItem xpItem;
                CharacterSkin skin;
                if (RewardType == RewardType.Currency && model.Currencies.TryGetValue(RewardId, out currency))
                    return currency.Icon;
                if (RewardType == RewardType.CurrencyItem && model.CurrencyItems.TryGetValue(RewardId, out item))
                    return item.Icon;
                if (RewardType == RewardType.XpCharacterItem && model.CharacterXpItems.TryGetValue(RewardId, out xpItem))
                    return xpItem.IconSprite;
                if (RewardType == RewardType.Suit && model.Skins.TryGetValue(RewardId, out skin))
                    return skin.Icon;
                return Currency.DefaultIcon;
            }
        }
    }

    /// <summary>A reward waiting in the player's inbox, and who sent it.</summary>
    public class Notification
    {
        public string From;
        public Reward Reward;
    }

    /// <summary>Claims the player's notifications of these ids.</summary>
    public class ClearNotificationsRequest
    {
        public List<string> Ids;

        public ClearNotificationsRequest(List<string> ids)
        {
            Ids = ids;
        }
    }

    /// <summary>The lobby server's answer to a ClearNotificationsRequest.</summary>
    public class ClearNotificationsResponse
    {
        public bool Success;
    }
}
