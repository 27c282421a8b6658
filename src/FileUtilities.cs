using System.IO;
using FullSerializer;
using UnityEngine;

/// <summary>
/// Files of the game under Application.persistentDataPath, and the shared JSON serializer.
/// isAbsolutePath false means the name is relative to that folder.
/// </summary>
public static class FileUtilities
{
    /// <summary>
    /// The shared FullSerializer instance.
    /// </summary>
    public static fsSerializer JSONSerializer = new fsSerializer();

    /// <summary>
    /// Returns null when the file does not exist.
    /// </summary>
    public static byte[] LoadFile(string fileName, bool isAbsolutePath)
    {
        string path = isAbsolutePath ? fileName : GetWritablePath(fileName);
        if (!File.Exists(path))
        {
            return null;
        }
        return File.ReadAllBytes(path);
    }

    public static void SaveFile(byte[] data, string fileName, bool isAbsolutePath)
    {
        SaveFileOtherThread(data, isAbsolutePath ? fileName : GetWritablePath(fileName));
    }

    public static string GetWritablePath(string relativePath)
    {
        return Path.Combine(Application.persistentDataPath, relativePath);
    }

    public static bool IsFileExist(string path, bool isAbsolutePath)
    {
        return File.Exists(isAbsolutePath ? path : GetWritablePath(path));
    }

    /// <summary>
    /// Touches no engine API, so it may run off the main thread; creates the folders it needs.
    /// </summary>
    public static void SaveFileOtherThread(byte[] bytes, string path)
    {
        string folder = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(folder))
        {
            Directory.CreateDirectory(folder);
        }
        File.WriteAllBytes(path, bytes);
    }

    /// <summary>
    /// GameConst.IsEncypt is false: the text is stored as it is.
    /// </summary>
    public static string EncodeData(string data)
    {
        return data;
    }

    /// <summary>
    /// GameConst.IsEncypt is false: the stored text is plain.
    /// </summary>
    public static string DecodeData(string data)
    {
        return data;
    }
}
