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
}
