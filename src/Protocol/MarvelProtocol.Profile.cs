using System.Collections.Generic;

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
    }

    /// <summary>
    /// Sent by the lobby server when the local player's profile changed.
    /// </summary>
    public class ProfileUpdate
    {
        public Profile Profile;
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
