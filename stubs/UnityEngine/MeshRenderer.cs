// Stand-in for the Unity engine (UnityEngine.MeshRenderer): a renderer that is only looked up and switched off.
using System;

namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
