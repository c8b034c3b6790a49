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
        /// <summary>The character suits by suit id.</summary>
        public Dictionary<string, CharacterSkin> Skins = new Dictionary<string, CharacterSkin>();

        /// <summary>The setting as a number, or the default when it is unset or no number.</summary>
        public int GetIntSetting(Setting setting, int defaultValue)
        {
            string text;
            int value;
            return Settings.TryGetValue(setting, out text) && int.TryParse(text, out value) ? value : defaultValue;
        }
    }

    /// <summary>A suit a character can wear.</summary>
    public class CharacterSkin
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

    /// <summary>A character suit's id.</summary>
    public struct CharacterSuitId
    {
        public string Value;

        public static explicit operator CharacterSuitId(string value)
        {
            return new CharacterSuitId { Value = value };
        }
    }

    /// <summary>
    /// A suit's rarity.
    /// </summary>
    public enum Rarity
    {
        R1
    }
}
