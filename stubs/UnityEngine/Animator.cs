// Stand-in for the Unity engine (UnityEngine.Animator): no animation runs; keeps speed and the last
// state and trigger asked for.
using System;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [field: SerializeField] public float speed { get; set; } = 1f;

        // Stand-in only (not Unity API): what the game last asked for
        public string lastPlayedState { get; private set; }
        public string lastTrigger { get; private set; }

        public void Play(string stateName)
        {
            lastPlayedState = stateName;
        }

        public void SetTrigger(string name)
        {
            lastTrigger = name;
        }
    }
}
