// Stand-in for the Unity engine (UnityEngine.Application, NetworkReachability): data folder and
// reachability come from Engine; Quit and OpenURL are logged (Quit sets Engine.QuitRequested).
using System;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        public static string persistentDataPath
        {
            get { return Engine.DataPath; }
        }

        public static NetworkReachability internetReachability
        {
            get { return Engine.InternetReachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        public static string identifier
        {
            get { return "com.evvezo.ttd"; }
        }

        public static string productName
        {
            get { return "Game"; }
        }

        public static string version
        {
            get { return "1.0"; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool runInBackground { get; set; }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }

        // The device answers on the main thread a while after the request (5 s of game time, after a
        // setting download started with it has arrived), with the device's id as the advertising id
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod)
        {
            float waited = 0f;
            Action<float> onTick = null;
            Action onReset = null;
            onTick = deltaTime =>
            {
                waited += deltaTime;
                if (waited >= 5f)
                {
                    onReset();
                    delegateMethod(SystemInfo.deviceUniqueIdentifier, true, null);
                }
            };
            onReset = () =>
            {
                Engine.Ticked -= onTick;
                Engine.Resetting -= onReset;
            };
            Engine.Ticked += onTick;
            Engine.Resetting += onReset;
            return true;
        }
    }
}
