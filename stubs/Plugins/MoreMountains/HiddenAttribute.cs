// Replacement for MoreMountains.Tools (HiddenAttribute): hides a field in the inspector; nothing to do here.
using System;

namespace MoreMountains.Tools
{
    [AttributeUsage(AttributeTargets.Field)]
    public class HiddenAttribute : Attribute
    {
    }
}
