using UnityEngine;

public static class SystemHelper
{
    /// <summary>
    /// The device id sent to the leaderboard.
    /// </summary>
    public static string deviceUniqueID
    {
        get
        {
            return SystemInfo.deviceUniqueIdentifier;
        }
    }
}
