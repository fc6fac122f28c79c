// Stand-in for UnityEngine's vector and rotation math (Vector2, Vector3, Quaternion, Mathf, Random).
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => default;

        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => default;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        internal Vector3 Minus(Vector3 other) => new Vector3(x - other.x, y - other.y, z - other.z);

        /// <summary>
        /// t is not clamped here, so values outside 0 to 1 extrapolate, unlike Unity's
        /// Vector3.Lerp, which clamps t to [0, 1].
        /// </summary>
        internal static Vector3 Lerp(Vector3 from, Vector3 to, float t) => from + new Vector3((to.x - from.x) * t, (to.y - from.y) * t, (to.z - from.z) * t);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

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

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        /// <summary>
        /// Rotates z degrees around the z axis, then x around the x axis, then y around the y axis.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => Axis(0f, 1f, 0f, y) * Axis(1f, 0f, 0f, x) * Axis(0f, 0f, 1f, z);

        private static Quaternion Axis(float axisX, float axisY, float axisZ, float degrees)
        {
            float half = degrees * Mathf.PI / 360f;
            float sin = Mathf.Sin(half);
            return new Quaternion(axisX * sin, axisY * sin, axisZ * sin, Mathf.Cos(half));
        }

        internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        /// <summary>
        /// Normalized linear blend along the shorter arc.
        /// </summary>
        internal static Quaternion Lerp(Quaternion from, Quaternion to, float t)
        {
            // t is not clamped in this stub, so values outside 0 to 1 extrapolate, unlike Unity's
            // Quaternion.Lerp, which clamps t to [0, 1].
            float sign = from.x * to.x + from.y * to.y + from.z * to.z + from.w * to.w < 0f ? -1f : 1f;
            var q = new Quaternion(
                from.x + (sign * to.x - from.x) * t,
                from.y + (sign * to.y - from.y) * t,
                from.z + (sign * to.z - from.z) * t,
                from.w + (sign * to.w - from.w) * t);
            float length = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            var q = rotation * new Quaternion(point.x, point.y, point.z, 0f) * Inverse(rotation);
            return new Vector3(q.x, q.y, q.z);
        }

        public override string ToString() => $"({x:F3}, {y:F3}, {z:F3}, {w:F3})";
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;

        public static float Sin(float f) => MathF.Sin(f);

        public static float Cos(float f) => MathF.Cos(f);
    }

    public static class Random
    {
        /// <summary>
        /// NextDouble stays below 1, so maxInclusive is returned only through float rounding,
        /// unlike Unity's float Random.Range, whose range includes the maximum.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)System.Random.Shared.NextDouble() * (maxInclusive - minInclusive);
    }
}
