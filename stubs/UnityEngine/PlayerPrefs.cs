// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): typed key/value store kept as JSON in
// playerprefs.json in Engine.DataPath. Loaded on first use after each Engine.Boot, written on every
// change and on Save (so a crashed host keeps them).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store store;

        static PlayerPrefs()
        {
            Engine.Resetting += () => store = null;
        }

        static string FilePath
        {
            get { return string.IsNullOrEmpty(Engine.DataPath) ? null : Path.Combine(Engine.DataPath, "playerprefs.json"); }
        }

        static Store Data
        {
            get
            {
                if (store == null)
                {
                    string path = FilePath;
                    store = path != null && File.Exists(path)
                        ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) ?? new Store()
                        : new Store();
                }
                return store;
            }
        }

        static void Write()
        {
            string path = FilePath;
            // With no data path the values stay only in memory and are lost when the store is
            // reset, while Unity always keeps PlayerPrefs on disk.
            if (path == null)
            {
                return;
            }
            Directory.CreateDirectory(Engine.DataPath);
            File.WriteAllText(path, JsonConvert.SerializeObject(Data, Formatting.Indented));
        }

        // A key holds one type at a time, as in Unity
        static void Remove(string key)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Data.ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            float value;
            return Data.floats.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Data.strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Remove(key);
            Data.ints[key] = value;
            Write();
        }

        public static void SetFloat(string key, float value)
        {
            Remove(key);
            Data.floats[key] = value;
            Write();
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            Data.strings[key] = value ?? "";
            Write();
        }

        public static bool HasKey(string key)
        {
            return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            store = new Store();
            Write();
        }

        public static void Save()
        {
            Write();
        }
    }
}
