// Stand-in for TouchScript (TouchScript.Gestures.PressGesture): the tap input; the host raises Pressed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TouchScript.Gestures
{
    public class PressGesture : MonoBehaviour
    {
        // Gestures that have been enabled in a scene (prefab assets get no OnEnable).
        static readonly List<PressGesture> gestures = new List<PressGesture>();

        static PressGesture()
        {
            Engine.Resetting += gestures.Clear;
        }

        [field: NonSerialized]
        public event EventHandler<EventArgs> Pressed;

        // Host hook (not TouchScript API): one tap on the screen. Raises Pressed on every gesture
        // that is enabled and whose object is active in the hierarchy.
        public static void RaisePressed()
        {
            foreach (PressGesture gesture in gestures.ToArray())
            {
                if (gesture != null && gesture.enabled && gesture.gameObject.activeInHierarchy && gesture.Pressed != null)
                {
                    gesture.Pressed(gesture, EventArgs.Empty);
                }
            }
        }

        void OnEnable()
        {
            if (!gestures.Contains(this))
            {
                gestures.Add(this);
            }
        }

        void OnDestroy()
        {
            gestures.RemoveAll(g => ReferenceEquals(g, this));
        }
    }
}
