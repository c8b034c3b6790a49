namespace MarvelProtocol.Game
{
    /// <summary>
    /// Module id of the game server's messages.
    /// </summary>
    public static class GameConstants
    {
        public const int moduleId = 9;
    }

    /// <summary>
    /// The game server's message that the mission is over.
    /// </summary>
    public class MissionEnded
    {
        public bool DidWin;
    }

    /// <summary>
    /// Asks the game server for a battle energy boost: 0 is none, and each step costs one more.
    /// </summary>
    public class PlayerBoostRequest
    {
        public short Choice;

        public PlayerBoostRequest(short choice)
        {
            Choice = choice;
        }
    }
}
