using System;
using MarvelProtocol.DataModel;

/// <summary>
/// A season of the data model: an event or off days, from its start to its end (UTC). The current
/// one is the season that holds the server time.
/// </summary>
public class Season
{
    public string SeasonId;
    public EventType EventType;
    public DateTime Start;
    public DateTime End;

    private static DateTime Now
    {
        get { return DateTimeOffset.FromUnixTimeMilliseconds(TimeUtility.ServerTs).UtcDateTime; }
    }

    /// <summary>The season that holds the server time, or null.</summary>
    public static Season Current
    {
        get { return Model.Instance.Seasons.Find(s => s.Start <= Now && Now < s.End); }
    }

    /// <summary>Whether the current season is an event, not off days.</summary>
    public static bool isAnEventActive()
    {
        Season current = Current;
        return current != null && current.EventType != EventType.Offday;
    }

    /// <summary>Seconds until the next start or end of a season; float.MaxValue when none is ahead.</summary>
    public static float SecondsToNext()
    {
        DateTime now = Now, next = DateTime.MaxValue;
        foreach (Season s in Model.Instance.Seasons)
        {
            if (s.Start > now && s.Start < next)
                next = s.Start;
            if (s.End > now && s.End < next)
                next = s.End;
        }
        return next == DateTime.MaxValue ? float.MaxValue : (float)(next - now).TotalSeconds;
    }
}
