using System;

namespace Evvezo.Push
{
    /// <summary>
    /// Extra payload of a local push, stored as JSON (JsonUtility) in its extra_info.
    /// </summary>
    [Serializable]
    public class ExtraData
    {
        public string info;
        public int type;
    }
}
