// Stand-in for the Unity engine (UnityEngine.CanvasGroup): holds alpha and the input flags.
using System;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        [field: SerializeField] public float alpha { get; set; } = 1f;
        [field: SerializeField] public bool blocksRaycasts { get; set; } = true;
    }
}
