namespace Library
{
    /// <summary>
    /// What the game runs on.
    /// </summary>
    public static class Gestalt
    {
        /// <summary>The platform's name for platform art; the host here passes for Android.</summary>
        public static string GuessCurrentPlatform()
        {
            return "Android";
        }
    }
}
