// Stand-in for UnityEngine.Mathf: the float math the game uses.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;

        public static float Max(float a, float b) => Math.Max(a, b);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
    }
}
