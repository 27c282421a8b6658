// Stand-in for the Unity engine (UnityEngine.AudioClip): silent clip; its length is 0 (unknown).
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; }
    }
}
