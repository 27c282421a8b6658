// Stand-in for the local notification plugin (LocalNotification): keeps the scheduled notifications in memory.
using System.Collections.Generic;
using UnityEngine;

public class LocalNotification
{
    public enum NotificationExecuteMode
    {
        Inexact,
        ExactAndAllowWhileIdle
    }

    public class Notification
    {
        public int id;
        public long delay;
        public string title;
        public string message;
    }

    // What is scheduled now, by id (read by tests).
    public static Dictionary<int, Notification> Scheduled = new Dictionary<int, Notification>();

    static LocalNotification()
    {
        Engine.Resetting += () => Scheduled.Clear();
    }

    /// <summary>
    /// Ignores the color, sound, vibrate, lights, icon and execute-mode arguments, and nothing ever
    /// appears, unlike the plugin, which posts a real notification.
    /// </summary>
    public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor, bool sound = true, bool vibrate = true, bool lights = true, string bigIcon = "", NotificationExecuteMode executeMode = NotificationExecuteMode.Inexact)
    {
        Scheduled[id] = new Notification { id = id, delay = delay, title = title, message = message };
        Debug.Log("LocalNotification: schedule " + id + " in " + delay + " s: " + title + " / " + message);
    }

    public static void CancelNotification(int id)
    {
        Scheduled.Remove(id);
        Debug.Log("LocalNotification: cancel " + id);
    }
}
