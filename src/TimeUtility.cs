using UnityEngine;

/// <summary>
/// The server's clock.
/// </summary>
public static class TimeUtility
{
    private static long syncedTs;
    private static float syncedAt;

    /// <summary>Server time in ms, 0 until known; once set it runs on with the local clock.</summary>
    public static long ServerTs
    {
        get { return syncedTs == 0 ? 0 : syncedTs + (long)((Time.realtimeSinceStartup - syncedAt) * 1000); }
        set
        {
            syncedTs = value;
            syncedAt = Time.realtimeSinceStartup;
        }
    }
}
