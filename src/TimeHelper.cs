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
    /// Formats as "HH : MM : SS" when there is at least one hour, else "MM : SS". Example: 3725
    /// gives "01 : 02 : 05"; 65 gives "01 : 05". Hours of 100 or more are printed with all their
    /// digits.
    /// </summary>
    public static string ConverSecondToText(int second)
    {
        int secCounter = second / 3600;
        int levelCounter1 = (second % 3600) / 60;
        int levelCounter0 = (second % 3600) % 60;

        String displayTime = "00";

        String time0 = "00";
        String time1 = "00";
        String time2 = "00";

        if (secCounter < 10)
        {
            time0 = "0" + secCounter;
        } else
        {
            time0 = secCounter.ToString();
        }

        if (levelCounter1 < 10)
        {
            time1 = "0" + levelCounter1;
        }
        else
        {
            time1 = levelCounter1.ToString();
        }

        if (levelCounter0 < 10)
        {
            time2 = "0" + levelCounter0;
        }
        else
        {
            time2 = levelCounter0.ToString();
        }

        if (secCounter > 0)
        {
            displayTime = time0 + " : " + time1 + " : " + time2;
        } else
        {
            displayTime = time1 + " : " + time2;
        }

        return displayTime;
    }
}
