// Stand-in for the push notification plugin (Evvezo.Push NotificationManager, EvvezoPushAction,
// AmaNotificationData): keeps the registered notifications in memory.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Evvezo.Push
{
    public class NotificationManager
    {
        private static NotificationManager instance;

        // What is registered now, by id (read by tests).
        public Dictionary<int, AmaNotificationData> Scheduled = new Dictionary<int, AmaNotificationData>();

        static NotificationManager()
        {
            Engine.Resetting += () => instance = null;
        }

        public static NotificationManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new NotificationManager();
                }
                return instance;
            }
        }

        public void RegisterNotification(AmaNotificationData data)
        {
            Scheduled[data.id] = data;
            Debug.Log("Push: schedule " + data.id + " in " + data.delay + " s: " + data.title);
        }

        public void CancelNotification(int id)
        {
            Scheduled.Remove(id);
            Debug.Log("Push: cancel " + id);
        }
    }

    public static class EvvezoPushAction
    {
        // Raised when the app is opened from a push, with its JSON payload.
        public static event Action<string> OpenFromPushCallBack;

        // A new start of the app has no subscribers from the previous one.
        static EvvezoPushAction()
        {
            Engine.Resetting += () => OpenFromPushCallBack = null;
        }
    }

    [Serializable]
    public class AmaNotificationData
    {
        public int id;
        public long delay;
        public string title;
        public string message;
        public string event_name;
        public string extra_info;
        public string app_icon;
        public int type;
        public string url_image_logo;
        public string layout_small;
        public string extra_text_1;

        public AmaNotificationData()
        {
        }

        public AmaNotificationData(int id, long delay, string title, string message, string eventName, string extraInfo)
        {
            this.id = id;
            this.delay = delay;
            this.title = title;
            this.message = message;
            event_name = eventName;
            extra_info = extraInfo;
        }
    }
}
