// Stand-in for UnityEngine.Quaternion: a rotation, with the math the game uses.
using System;

namespace UnityEngine
{
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new(0f, 0f, 0f, 1f);

        public static Quaternion Inverse(Quaternion rotation) => new(-rotation.x, -rotation.y, -rotation.z, rotation.w);

        /// <summary>
        /// A zero forward, or one along upwards, divides by zero here; Unity still returns a
        /// rotation.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            forward /= forward.magnitude;
            var right = Vector3.Cross(upwards, forward);
            right /= right.magnitude;
            var up = Vector3.Cross(forward, right);

            var trace = right.x + up.y + forward.z;
            if (trace > 0f)
            {
                var s = MathF.Sqrt(trace + 1f) * 2f;
                return new Quaternion((up.z - forward.y) / s, (forward.x - right.z) / s, (right.y - up.x) / s, 0.25f * s);
            }
            if (right.x > up.y && right.x > forward.z)
            {
                var s = MathF.Sqrt(1f + right.x - up.y - forward.z) * 2f;
                return new Quaternion(0.25f * s, (up.x + right.y) / s, (forward.x + right.z) / s, (up.z - forward.y) / s);
            }
            if (up.y > forward.z)
            {
                var s = MathF.Sqrt(1f + up.y - right.x - forward.z) * 2f;
                return new Quaternion((up.x + right.y) / s, 0.25f * s, (forward.y + up.z) / s, (forward.x - right.z) / s);
            }
            var t = MathF.Sqrt(1f + forward.z - right.x - up.y) * 2f;
            return new Quaternion((forward.x + right.z) / t, (forward.y + up.z) / t, 0.25f * t, (right.y - up.x) / t);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            var axis = new Vector3(rotation.x, rotation.y, rotation.z);
            var t = Vector3.Cross(axis, point) * 2f;
            return point + t * rotation.w + Vector3.Cross(axis, t);
        }
    }
}
