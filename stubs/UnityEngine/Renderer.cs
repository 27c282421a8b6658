// Stand-in for the Unity engine (UnityEngine.Renderer): nothing draws; holds enabled and material.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;
        [field: SerializeField] public Material material { get; set; }
    }
}
