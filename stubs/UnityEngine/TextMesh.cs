// Stand-in for the Unity engine (UnityEngine.TextMesh): 3D text; holds text and colour.
using System;

namespace UnityEngine
{
    public class TextMesh : Component
    {
        [field: SerializeField] public string text { get; set; } = "";
    }
}
