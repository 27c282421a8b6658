// Stand-in for the Unity engine (UnityEngine.SystemInfo): a device id made once per data folder and
// kept in the file device_id in Engine.DataPath.
using System;
using System.IO;

namespace UnityEngine
{
    public static class SystemInfo
    {
        static string id;
        static string idFolder;

        public static string deviceUniqueIdentifier
        {
            get
            {
                string folder = Engine.DataPath;
                if (id != null && idFolder == folder)
                {
                    return id;
                }
                idFolder = folder;
                string path = string.IsNullOrEmpty(folder) ? null : Path.Combine(folder, "device_id");
                if (path != null && File.Exists(path))
                {
                    id = File.ReadAllText(path).Trim();
                }
                else
                {
                    id = Guid.NewGuid().ToString("N");
                    if (path != null)
                    {
                        Directory.CreateDirectory(folder);
                        File.WriteAllText(path, id);
                    }
                }
                return id;
            }
        }
    }
}
