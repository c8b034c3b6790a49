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
}
