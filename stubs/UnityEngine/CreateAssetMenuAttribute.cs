// Stand-in for UnityEngine.CreateAssetMenuAttribute: the editor's menu entry for an asset type.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}
