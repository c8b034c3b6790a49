/*
 * Shows a countdown on a label as days and hours, hours and minutes, or minutes and seconds, and
 * hides its object when the time runs out. SetCountdown stores the remaining milliseconds and the
 * end timestamp; Update then subtracts each frame's elapsed time and redraws. OnEnable recomputes
 * the remaining time from the server timestamp, so time that passed while the object was disabled
 * is counted. Start loads the three formats by translation key and falls back to built-in ones
 * when a format lacks {0} or {1}.
 */
using System;
using UnityEngine;
using Holoville.HOTween;

public class TimeCountdownDisplay : MonoBehaviour {
    [Serializable]
    public struct TranslateKey
    {
        public string dayHour;
        public string hourMin;
        public string minSec;
    }

    public UILabel label;
    public TranslateKey translateKey;

    /// <summary>
    /// Remaining time in milliseconds.
    /// </summary>
    private long timeLeft;
    /// <summary>
    /// OnEnable subtracts TimeUtility.ServerTs from this value to get milliseconds, so both must be
    /// on the same millisecond timeline.
    /// </summary>
    private long endAt; // when to stop

    /// <summary>
    /// The last day, hour and minute values shown, used to skip redraws; -1 means nothing has been
    /// shown yet.
    /// </summary>
    int lastDays = -1, lastHours = -1, lastMins = -1;

    string dayHourLeft = " ";
    string hourMinLeft = " ";
    string minSecLeft = " ";

	// Use this for initialization
	void Start () {
        dayHourLeft = TranslateScene.Instance.Get(translateKey.dayHour);
        hourMinLeft = TranslateScene.Instance.Get(translateKey.hourMin);
        minSecLeft = TranslateScene.Instance.Get(translateKey.minSec);

        if (!dayHourLeft.Contains("{0}") || !dayHourLeft.Contains("{1}"))
        {
            Debug.LogWarning("Time Countdown String is in wrong formart!");
            dayHourLeft = "{0}d {1}h";
        }

        if (!hourMinLeft.Contains("{0}") || !hourMinLeft.Contains("{1}"))
        {
            Debug.LogWarning("Time Countdown String is in wrong formart!");
            hourMinLeft = "{0}h {1}m";
        }

        if (!minSecLeft.Contains("{0}") || !minSecLeft.Contains("{1}"))
        {
            Debug.LogWarning("Time Countdown String is in wrong formart!");
            minSecLeft = "{0}m {1}s";
        }
	}

    void OnEnable()
    {
        var ts = TimeUtility.ServerTs;
        // A zero server timestamp leaves timeLeft as it was.
        if (ts != 0)
        {
            timeLeft = endAt - ts;
            if (timeLeft <= 0)
                gameObject.SetActive(false);
        }
    }

	void Update () {
        if (timeLeft > 0)
        {
            // Example: a 16.7 ms frame subtracts 17.
            timeLeft -= Mathf.RoundToInt(Time.deltaTime * 1000);
            DisplayTimeLeft(timeLeft);
        }
	}

    /// <summary>
    /// Any remaining time under 1500 ms is treated as already over: the object is deactivated and
    /// nothing is shown.
    /// </summary>
    public void SetCountdown(long millisceLeft, long endTime)
    {
        timeLeft = millisceLeft;
        endAt = endTime;

        if (timeLeft < 1500)
        {
            timeLeft = 0;
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);
    }

    void DisplayTimeLeft(long time)
    {
        // Example: 90,061,000 ms gives 1 day, leaving 3,661,000, which gives 1 hour, leaving
        // 61,000, which gives 1 minute and 1 second; the day-hour format then shows 1 and 1.
        int days = (int)(time / (24 * 3600 * 1000));
        time %= (24 * 3600 * 1000);
        int hours = (int)(time / (3600 * 1000));
        time %= (3600 * 1000);

        int mins = (int)(time / (60 * 1000));
        time %= (60 * 1000);
        int secs = (int)(time / 1000);

        // if day change display line
        if (days >= 1 && days == lastDays && hours == lastHours)
            return;

        if (hours >= 1 && hours == lastHours && mins == lastMins)
            return;

        if (days >= 1)
        {
            lastDays = days;
            lastHours = hours;

            label.text = string.Format(dayHourLeft, days, hours);
        }
        else if (hours >= 1)
        {
            lastHours = hours;
            lastMins = mins;

            label.text = string.Format(hourMinLeft, hours, mins);
        }
        else if (mins >= 1 || secs >= 1)
        {
            label.text = string.Format(minSecLeft, mins, secs);
        }
        else
        {
            // Below one second the countdown stops and the object is hidden.
            timeLeft = 0;
            
            gameObject.SetActive(false);
        }
    }
}
