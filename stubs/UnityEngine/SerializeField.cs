// Stand-in for UnityEngine.SerializeField: marks a private field that the scene fills and Instantiate copies.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
