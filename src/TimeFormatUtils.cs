using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Time texts and countdowns.
/// </summary>
public static class TimeFormatUtils
{
    /// <summary>How a time is written.</summary>
    public enum Style
    {
        /// <summary>Leading units that are zero left out: "1:02:03", "2:03", "3".</summary>
        Trim
    }

    /// <summary>
    /// Counts the seconds down on the label (by Time.realtimeSinceStartup), every interval, and
    /// ends once it shows the end.
    /// </summary>
    public static IEnumerator CountdownTimer(float seconds, UILabel label, Style style, float interval)
    {
        float end = Time.realtimeSinceStartup + seconds;
        while (true)
        {
            float left = Math.Max(0f, end - Time.realtimeSinceStartup);
            label.text = Format(TimeSpan.FromSeconds(Math.Ceiling(left)));
            if (left <= 0f)
                yield break;
            yield return new WaitForSeconds(interval);
        }
    }

    private static string Format(TimeSpan t)
    {
        if (t.Hours > 0)
            return string.Format("{0}:{1:00}:{2:00}", (int)t.TotalHours, t.Minutes, t.Seconds);
        return t.Minutes > 0 ? string.Format("{0}:{1:00}", t.Minutes, t.Seconds) : t.Seconds.ToString();
    }
}
