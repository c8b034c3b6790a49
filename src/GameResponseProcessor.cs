using MarvelProtocol;
using MarvelProtocol.Game;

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

    public void Process(MessageRegistry.Message m)
    {
        if (m.type == MessageType.MissionEnded && MissionEnded != null)
            MissionEnded(((MissionEnded)m.body).DidWin);
    }
}
