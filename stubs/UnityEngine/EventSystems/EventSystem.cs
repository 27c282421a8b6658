// Stand-in for the Unity engine (UnityEngine.EventSystems.EventSystem): no UI input routing; `current`
// is the last enabled EventSystem (null when there is none).
using System;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        protected virtual void OnEnable()
        {
            current = this;
        }

        protected virtual void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }
    }
}
