// Stand-in for UnityEngine.AnimationClip: a named animation asset.
namespace UnityEngine
{
    /// <summary>
    /// Empty here; Unity's clip exposes length, frameRate and more.
    /// </summary>
    public class AnimationClip : Object
    {
    }
}
