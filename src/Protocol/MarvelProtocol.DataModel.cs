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
    }

    /// <summary>
    /// A suit's rarity.
    /// </summary>
    public enum Rarity
    {
        R1
    }

    /// <summary>
    /// Identifies a character's suit.
    /// </summary>
    public struct CharacterSuitId
    {
        public string Value;

        public static explicit operator CharacterSuitId(string value)
        {
            return new CharacterSuitId { Value = value };
        }
    }
}
