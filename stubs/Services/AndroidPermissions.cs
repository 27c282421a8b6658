// Stand-in for the Android runtime permissions plugin (AndroidPermissionsManager, AndroidPermissionCallback):
// nothing is granted until requested; a request is granted on the next frame unless a test says otherwise.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidPermissionCallback
{
    public Action<string> onGranted;
    public Action<string> onDenied;

    public AndroidPermissionCallback(Action<string> onGrantedCallback, Action<string> onDeniedCallback)
    {
        onGranted = onGrantedCallback;
        onDenied = onDeniedCallback;
    }
}

public static class AndroidPermissionsManager
{
    public enum Answer
    {
        Grant,
        DenyAndDontAskAgain
    }

    // Test-only: how the player answers the next requests.
    public static Answer RequestAnswer = Answer.Grant;

    private static HashSet<string> granted = new HashSet<string>();

    static AndroidPermissionsManager()
    {
        Engine.Resetting += () =>
        {
            granted.Clear();
            RequestAnswer = Answer.Grant;
        };
    }

    public static bool IsPermissionGranted(string permissionName)
    {
        return granted.Contains(permissionName);
    }

    public static void RequestPermission(string[] permissionNames, AndroidPermissionCallback callback)
    {
        Answer answer = RequestAnswer;
        Engine.Post(() =>
        {
            foreach (string name in permissionNames)
            {
                if (answer == Answer.Grant)
                {
                    granted.Add(name);
                    callback.onGranted(name);
                }
                else
                {
                    callback.onDenied(answer == Answer.DenyAndDontAskAgain ? name + " NEVER ASK AGAIN" : name);
                }
            }
        });
    }
}
