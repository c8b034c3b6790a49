using MarvelProtocol;
using MarvelProtocol.Game;
using MarvelProtocol.Matchmaking;

/// <summary>
/// Turns the game server's messages into events.
/// </summary>
public class GameResponseProcessor
{
    public delegate void MissionEndedDelegate(bool didWin);

    /// <summary>
    /// Raised when the game server says the mission is over.
    /// </summary>
    public event MissionEndedDelegate MissionEnded;

    /// <summary>
    /// Raised when the game server has matched the party's game.
    /// </summary>
    public event System.Action<MatchResult> MatchResultArrived;

    public void Process(MessageRegistry.Message m)
    {
        if (m.type == MessageType.MissionEnded && MissionEnded != null)
            MissionEnded(((MissionEnded)m.body).DidWin);
        if (m.type == MessageType.MatchResult && MatchResultArrived != null)
            MatchResultArrived((MatchResult)m.body);
    }
}
