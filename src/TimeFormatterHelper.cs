/*
 * Formats a count of seconds as a clock string whose layout depends on the length.
 */
using System;
using UnityEngine;

public class TimeFormatterHelper
{
    public static string FormatTime(float t)
    {
        TimeSpan time = TimeSpan.FromSeconds(t);
        string str = string.Empty;

        if (t < 60)
        {
            // Only seconds and hundredths are used, so 12.5 gives "12:50".
            str = string.Format("{1:D2}:{2:D2}", time.Minutes, time.Seconds, time.Milliseconds/10);
        }
        else if (t == 60)
        {
            str = "60:00";
        }
        else if (t < 3600)
        {
            // Minutes, seconds and hundredths: 75.5 gives "01:15:50".
            str = string.Format("{0:D2}:{1:D2}:{2:D2}", time.Minutes, time.Seconds, time.Milliseconds/10);
        }
        else
        {
            // TimeSpan.Hours only covers 0 to 23, so whole days are dropped from the result.
            str = string.Format("{0:D2}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);
        }
        return str;
    }
}
