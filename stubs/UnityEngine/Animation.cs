// Stand-in for the Unity engine (UnityEngine.Animation): legacy animation component; Play does nothing visible.
using System;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public bool Play()
        {
            return true;
        }
    }
}
