/// <summary>
/// The player's friends; holds the state of a request to the server.
/// </summary>
public static class FriendsManager
{
    /// <summary>
    /// Whether a request can be sent, or one waits for the server's answer.
    /// </summary>
    public enum ServerRequestStatus
    {
        Ready,
        WaitingForAck
    }
}
