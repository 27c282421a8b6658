// Stand-in for the Unity engine (UnityEngine.Resources): loads from the Resources folder next to the
// program (AppContext.BaseDirectory). Text and data files become TextAssets; for art, audio and
// materials a blank object named after the file is returned.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg", ".psd", ".tga" };
        static readonly string[] audioExtensions = { ".mp3", ".wav", ".ogg", ".aif", ".aiff" };

        static Resources()
        {
            Engine.Resetting += () => loaded.Clear();
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset;
            string file = FindFile(path);
            if (file == null)
            {
                return null;
            }
            string key = path + "|" + systemTypeInstance.FullName;
            if (loaded.TryGetValue(key, out asset) && asset != null)
            {
                return asset;
            }
            asset = Create(file, systemTypeInstance);
            if (asset != null)
            {
                asset.name = Path.GetFileNameWithoutExtension(file);
                loaded[key] = asset;
            }
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded here and the returned operation is already done, while Unity
            // frees the assets that nothing references.
            return new AsyncOperation();
        }

        // A file of that name with any extension (Unity paths have none); a Resources folder in the
        // data folder comes first, so a run can point settings elsewhere without a new build
        static string FindFile(string path)
        {
            foreach (string root in new[] { Engine.DataPath ?? "", AppContext.BaseDirectory })
            {
                string full = Path.Combine(root, "Resources", path);
                string dir = Path.GetDirectoryName(full);
                string name = Path.GetFileName(full);
                if (!Directory.Exists(dir))
                {
                    continue;
                }
                foreach (string file in Directory.GetFiles(dir))
                {
                    if (Path.GetFileNameWithoutExtension(file) == name && Path.GetExtension(file) != ".meta")
                    {
                        return file;
                    }
                }
            }
            return null;
        }

        static Object Create(string file, Type type)
        {
            // The file is made into whatever type is asked for, so a text file loaded as Texture2D
            // gives a blank texture here, while Unity gives null when the asset is not of the
            // requested type.
            if (type == typeof(Object))
            {
                string ext = Path.GetExtension(file).ToLowerInvariant();
                type = Array.IndexOf(imageExtensions, ext) >= 0 ? typeof(Texture2D)
                    : Array.IndexOf(audioExtensions, ext) >= 0 ? typeof(AudioClip)
                    : ext == ".mat" ? typeof(Material)
                    : typeof(TextAsset);
            }
            if (type == typeof(TextAsset))
            {
                return new TextAsset(File.ReadAllBytes(file));
            }
            if (type == typeof(Sprite))
            {
                // The sprite is always zero-sized on a blank texture, unlike Unity, whose sprite
                // has the imported image's size.
                return Sprite.Create(new Texture2D(), new Rect(0f, 0f, 0f, 0f), new Vector2(0.5f, 0.5f));
            }
            if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                return new Texture2D();
            }
            if (type == typeof(AudioClip))
            {
                return new AudioClip();
            }
            if (type == typeof(Material))
            {
                return new Material();
            }
            return null;
        }
    }
}
