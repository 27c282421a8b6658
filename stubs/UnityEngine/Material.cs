// Stand-in for the Unity engine (UnityEngine.Material): a named placeholder; nothing is shaded.
using System;

namespace UnityEngine
{
    public class Material : Object
    {
    }
}
