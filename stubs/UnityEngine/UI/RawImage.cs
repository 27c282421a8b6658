// Stand-in for the Unity engine (UnityEngine.UI.RawImage): holds a texture.
using System;

namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
        [field: SerializeField] public Texture texture { get; set; }
    }
}
