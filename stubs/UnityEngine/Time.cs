// Stand-in for UnityEngine.Time: the length of the last frame, set by the player loop.
namespace UnityEngine
{
    public static class Time
    {
        public static float unscaledDeltaTime { get; internal set; }
    }
}
