// Stand-in for the installed-apps check used by the cross promotion (Evvezo.Utils.CheckBundleId): a set of
// installed bundle ids, empty unless a test adds some.
using System.Collections.Generic;
using UnityEngine;

namespace Evvezo.Utils
{
    public static class CheckBundleId
    {
        // Test-only: bundle ids of the apps installed on the device.
        public static HashSet<string> Installed = new HashSet<string>();

        static CheckBundleId()
        {
            Engine.Resetting += () => Installed.Clear();
        }

        public static bool IsExistBundleID(string bundleId)
        {
            return Installed.Contains(bundleId);
        }
    }
}
