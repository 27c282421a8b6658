// Stand-in for the Unity engine (UnityEngine.SpriteRenderer): holds sprite, colour and size.
using System;

namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        [field: SerializeField] public Sprite sprite { get; set; }
        [field: SerializeField] public Color color { get; set; } = Color.white;
        [field: SerializeField] public Vector2 size { get; set; } = Vector2.one;
    }
}
