/*
 * Static time helpers that scale a millisecond count into another unit and format seconds as a
 * clock string.
 */
using System;
using UnityEngine;

public class TimeHelper 
{
    public static DateTime dt1970 = new DateTime(1970, 1, 1);

    /// <summary>
    /// convert time stamp to second
    /// </summary>
    /// <param name="timestamp"></param>
    /// <returns></returns>
    public static double ConvertTime(long timeStamp, string type = "second")
    {
        double result = 0;

        // The input is read as milliseconds. type is matched case-sensitively, and anything other
        // than minute, hour or day yields seconds. Example: 90000 with minute gives 1.5.
        var time = TimeSpan.FromMilliseconds(timeStamp);

        switch (type)
        {
            case "minute":
                result = time.TotalMinutes;
                break;

            case "hour":
                result = time.TotalHours;
                break;

            case "day":
                result = time.TotalDays;
                break;
            
            default:
                result = time.TotalSeconds;
                break;
        }
        return result;
    }

    /// <summary>
    /// Pads each part to two digits and leaves out the hours part when it is zero. Example: 3725
    /// splits into 1 h, 2 m, 5 s and shows as 01 : 02 : 05, while 125 shows as 02 : 05. Hours of
    /// 100 or more print in full.
    /// </summary>
    public static string ConverSecondToText(int second)
    {
        int hours = second / 3600;
        int minutes = (second % 3600) / 60;
        int seconds = (second % 3600) % 60;

        String displayTime = "00";

        String hoursText = "00";
        String minutesText = "00";
        String secondsText = "00";

        if (hours < 10)
        {
            hoursText = "0" + hours;
        } else
        {
            hoursText = hours.ToString();
        }

        if (minutes < 10)
        {
            minutesText = "0" + minutes;
        }
        else
        {
            minutesText = minutes.ToString();
        }

        if (seconds < 10)
        {
            secondsText = "0" + seconds;
        }
        else
        {
            secondsText = seconds.ToString();
        }

        if (hours > 0)
        {
            displayTime = hoursText + " : " + minutesText + " : " + secondsText;
        } else
        {
            displayTime = minutesText + " : " + secondsText;
        }

        return displayTime;
    }
}
