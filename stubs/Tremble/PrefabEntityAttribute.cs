// Stand-in for Tremble's PrefabEntityAttribute: marks a prefab that a map may place.
using System;

namespace TinyGoose.Tremble
{
    [AttributeUsage(AttributeTargets.Class)]
    public class PrefabEntityAttribute : Attribute
    {
    }
}
