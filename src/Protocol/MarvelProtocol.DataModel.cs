using System.Collections.Generic;

namespace MarvelProtocol.DataModel
{
    /// <summary>
    /// The game's data model, sent by the lobby server at login.
    /// </summary>
    public class Model
    {
        /// <summary>
        /// The data model in use; null until the login answer brings it.
        /// </summary>
        public static Model Instance;

        /// <summary>The game's settings by name.</summary>
        public enum Setting
        {
            gamerTagMinLength,
            gamerTagMaxLength,
            rateUsPlayCount,
            rateUsUrl,
            warmupSeconds,
        }

        /// <summary>The settings' values.</summary>
        public Dictionary<Setting, string> Settings = new Dictionary<Setting, string>();

        /// <summary>The setting as a number, or the default when it is unset or no number.</summary>
        public int GetIntSetting(Setting setting, int defaultValue)
        {
            string text;
            int value;
            return Settings.TryGetValue(setting, out text) && int.TryParse(text, out value) ? value : defaultValue;
        }

        /// <summary>The inventory's entries by id.</summary>
        public Dictionary<string, Inventory> Inventory = new Dictionary<string, Inventory>();
        /// <summary>The currencies by id.</summary>
        public Dictionary<string, Currency> Currencies = new Dictionary<string, Currency>();
        /// <summary>The currency items by id.</summary>
        public Dictionary<string, CurrencyItem> CurrencyItems = new Dictionary<string, CurrencyItem>();
        /// <summary>The character XP items by id.</summary>
        public Dictionary<string, CharacterXpItem> CharacterXpItems = new Dictionary<string, CharacterXpItem>();
        /// <summary>The characters' suits by id.</summary>
        public Dictionary<string, CharacterSkin> Skins = new Dictionary<string, CharacterSkin>();

        /// <summary>The planets by id.</summary>
        public Dictionary<string, Planet> Planets = new Dictionary<string, Planet>();
        /// <summary>The missions by id.</summary>
        public Dictionary<string, Mission> Missions = new Dictionary<string, Mission>();
        /// <summary>The missions' maps by id.</summary>
        public Dictionary<string, MissionMap> Maps = new Dictionary<string, MissionMap>();
        /// <summary>The destructible objects of the maps by id.</summary>
        public Dictionary<string, Destructible> Destructibles = new Dictionary<string, Destructible>();
        /// <summary>The interactive objects of the maps by id.</summary>
        public Dictionary<string, Interactive> Interactives = new Dictionary<string, Interactive>();
        /// <summary>The planets each season opens at each mastery level, lowest level first.</summary>
        public List<MissionUnlock> MissionUnlocks = new List<MissionUnlock>();
        /// <summary>The event points of each rank, by reward bracket level.</summary>
        public Dictionary<string, MissionRewardBracket> MissionRewardBrackets = new Dictionary<string, MissionRewardBracket>();
        /// <summary>The seasons and off days.</summary>
        public List<Season> Seasons = new List<Season>();

        /// <summary>
        /// The season's unlock of the planet at the highest mastery level not above the given one,
        /// or null.
        /// </summary>
        public MissionUnlock GetMissionUnlockFor(Season season, int masteryLevel, PlanetId planet)
        {
            return MissionUnlocks.FindLast(u => u.SeasonId == season.SeasonId && u.MasteryLevel <= masteryLevel
                && (u.PlanetIds.Contains(planet.Value) || u.BossPlanetId == planet.Value));
        }
    }

    /// <summary>Ids of the currencies the game names.</summary>
    public static class DataModelConstants
    {
        public const string Asc = "asc";
        public const string Iso8 = "iso8";
        public const string BattleEnergy = "battle_energy";
    }

    /// <summary>What a reward or an inventory entry gives.</summary>
    public enum RewardType
    {
        Currency,
        Suit,
        CurrencyItem,
        XpCharacterItem
    }

    /// <summary>The inventory's category tabs, shown in this order.</summary>
    public enum InventoryTab
    {
        Currency,
        Items,
        Boosts
    }

    /// <summary>A suit's rarity, lowest first.</summary>
    public enum Rarity
    {
        R1,
        R2,
        R3
    }

    /// <summary>An entry of the inventory: what it holds, its tab and order, and the scenes that use or get it.</summary>
    public class Inventory
    {
        public string InventoryId;
        public RewardType InventoryType;
        public InventoryTab Tab;
        public int SortOrder;
        public string UseLink;
        public string MoreLink;
    }

    /// <summary>A currency: its name and icon.</summary>
    public class Currency
    {
        /// <summary>The icon shown for a currency, item or reward the data model does not know.</summary>
        public static UISpriteProxy.SpriteId DefaultIcon = new UISpriteProxy.SpriteId { spriteName = "currency_default", assetName = "CurrencyAtlas" };

        public string name;
        public UISpriteProxy.SpriteId Icon;
    }

    /// <summary>An item counted like a currency.</summary>
    public class CurrencyItem
    {
        public UISpriteProxy.SpriteId Icon;
    }

    /// <summary>A character's id.</summary>
    public struct CharacterId
    {
        public string Value;

        public static explicit operator CharacterId(string value)
        {
            return new CharacterId { Value = value };
        }
    }

    /// <summary>An item that gives a character XP.</summary>
    public class CharacterXpItem
    {
        public UISpriteProxy.SpriteId IconSprite;
    }

    /// <summary>A playable character.</summary>
    public class Character
    {
        public string name;

        /// <summary>The icon of a character class.</summary>
        public static UISpriteProxy.SpriteId ClassIconFor(CharacterClass characterClass)
        {
            return new UISpriteProxy.SpriteId { spriteName = "class_" + characterClass.ToString().ToLower(), assetName = "ClassIcons" };
        }
    }

    /// <summary>The kinds of character a planet may favour.</summary>
    public enum CharacterClass
    {
        Any,
        Striker,
        Defender,
        Support
    }

    /// <summary>What a mission preview shows of a thing: a large pose and small poses.</summary>
    public class PreviewPoses
    {
        public UISpriteProxy.SpriteId LargePoseSprite;
        public List<UISpriteProxy.SpriteId> SmallPoseSprites = new List<UISpriteProxy.SpriteId>();

        /// <summary>The nth small pose, from 1, going round the poses.</summary>
        public UISpriteProxy.SpriteId GetNthPoseSprite(int n)
        {
            return SmallPoseSprites[(n - 1) % SmallPoseSprites.Count];
        }
    }

    /// <summary>An object of a map that can be destroyed.</summary>
    public class Destructible : PreviewPoses
    {
    }

    /// <summary>An object of a map that players use.</summary>
    public class Interactive : PreviewPoses
    {
    }

    /// <summary>A planet: its texts, its icon and the character class it favours.</summary>
    public class Planet
    {
        public string Name;
        public string Description;
        public string IconSprite;
        public string IconAtlas;
        public CharacterClass PreferCharacterClass;
    }

    /// <summary>A planet's id.</summary>
    public struct PlanetId
    {
        public string Value;

        public static explicit operator PlanetId(string value)
        {
            return new PlanetId { Value = value };
        }
    }

    /// <summary>How a mission is played.</summary>
    public enum MissionMode
    {
        Assault,
        Survival
    }

    /// <summary>
    /// A mission on a planet: its mode and difficulty, its map, its own sprite and asset, and the ids
    /// of the skins and objects its preview shows.
    /// </summary>
    public class Mission
    {
        public string PlanetId;
        public MissionMode Mode;
        public int Stars;
        public string MapId;
        public string Sprite;
        public string Path;
        public List<string> PreviewIds = new List<string>();
    }

    /// <summary>A mission's map and its preview picture.</summary>
    public class MissionMap
    {
        public UISpriteProxy.SpriteId PreviewSprite;
    }

    /// <summary>
    /// The planets of a season at a mastery level, with its boss planet, the wins each needs and the
    /// event point bonus.
    /// </summary>
    public class MissionUnlock
    {
        public string SeasonId;
        public int MasteryLevel;
        public List<string> PlanetIds = new List<string>();
        public string BossPlanetId;
        public int WinsRequired;
        public double EpMultiplier;
    }

    /// <summary>The event points of each rank of a match, best first.</summary>
    public class MissionRewardBracket
    {
        public List<int> RankEP = new List<int>();
    }

    /// <summary>What kind of days a season is.</summary>
    public enum EventType
    {
        Offday,
        Event
    }

    /// <summary>A suit of a character: its icon and rarity.</summary>
    public class CharacterSkin : PreviewPoses
    {
        public Character Character;
        public UISpriteProxy.SpriteId Icon;
        public Rarity Rarity;
    }

    /// <summary>A currency's id.</summary>
    public struct CurrencyId
    {
        public string Value;

        public static explicit operator CurrencyId(string value)
        {
            return new CurrencyId { Value = value };
        }
    }

    /// <summary>A suit's id.</summary>
    public struct CharacterSuitId
    {
        public string Value;

        public static explicit operator CharacterSuitId(string value)
        {
            return new CharacterSuitId { Value = value };
        }
    }
}
