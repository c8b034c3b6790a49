/// <summary>
/// The server's clock.
/// </summary>
public static class TimeUtility
{
    /// <summary>Server time in ms, 0 until known.</summary>
    public static long ServerTs;
}
