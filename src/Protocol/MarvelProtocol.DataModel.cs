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
    }

    /// <summary>Ids of the currencies the game names.</summary>
    public static class DataModelConstants
    {
        public const string Asc = "asc";
        public const string Iso8 = "iso8";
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
    }

    /// <summary>A suit of a character: its icon and rarity.</summary>
    public class CharacterSkin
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
