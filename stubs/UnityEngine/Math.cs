// A plain stand-in for the game engine, not the engine: the vector, rotation and bounds types
// that src/ uses, with only the members it calls.
using System;
using System.Globalization;


namespace UnityEngine
{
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

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }

        public float magnitude { get { return Mathf.Sqrt(Dot(this, this)); } }

        public static float Dot(Vector3 a, Vector3 b)
        { return a.x * b.x + a.y * b.y + a.z * b.z; }

        public static Vector3 Cross(Vector3 a, Vector3 b)
        { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        /// <summary>
        /// Exact comparison of each component; Unity's Vector3 == instead treats vectors as equal
        /// when they differ by less than about 1e-5.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        public override bool Equals(object other) { return other is Vector3 && this == (Vector3)other; }
        public override int GetHashCode() { return HashCode.Combine(x, y, z); }

        public override string ToString()
        { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;

        public static float Abs(float f) { return MathF.Abs(f); }
        public static float Sqrt(float f) { return MathF.Sqrt(f); }
        public static float Sin(float f) { return MathF.Sin(f); }
        public static float Cos(float f) { return MathF.Cos(f); }
        public static float Acos(float f) { return MathF.Acos(f); }
        // 1 for zero too, as the engine does.
        public static float Sign(float f) { return f >= 0.0f ? 1.0f : -1.0f; }
        public static float Max(float a, float b) { return a > b ? a : b; }
    }

    // A unit quaternion; Euler angles are in degrees, applied about z, then x, then y.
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

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion Euler(float x, float y, float z)
        {
            float h = Mathf.PI / 360.0f;
            Quaternion qx = new Quaternion(Mathf.Sin(x * h), 0, 0, Mathf.Cos(x * h));
            Quaternion qy = new Quaternion(0, Mathf.Sin(y * h), 0, Mathf.Cos(y * h));
            Quaternion qz = new Quaternion(0, 0, Mathf.Sin(z * h), Mathf.Cos(z * h));
            return qy * qx * qz;
        }

        public Vector3 eulerAngles
        {
            get
            {
                // Read back from the rotation matrix of qy * qx * qz.
                float ex = MathF.Asin(Math.Clamp(-2.0f * (y * z - w * x), -1.0f, 1.0f));
                float ey = MathF.Atan2(2.0f * (x * z + w * y), 1.0f - 2.0f * (x * x + y * y));
                float ez = MathF.Atan2(2.0f * (x * y + w * z), 1.0f - 2.0f * (x * x + z * z));
                return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
            }
        }

        static float Degrees(float radians)
        {
            float degrees = radians * 180.0f / Mathf.PI;
            return degrees < 0.0f ? degrees + 360.0f : degrees;
        }

        internal Quaternion inverse { get { return new Quaternion(-x, -y, -z, w); } }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 axis = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(axis, v) * 2.0f;
            return v + t * q.w + Vector3.Cross(axis, t);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color blue { get { return new Color(0, 0, 1, 1); } }
    }

    public struct Bounds
    {
        Vector3 m_center;
        Vector3 m_size;

        public Bounds(Vector3 center, Vector3 size)
        {
            m_center = center;
            m_size = size;
        }

        // Points on the faces count as inside.
        public bool Contains(Vector3 point)
        {
            Vector3 d = point - m_center;
            return Mathf.Abs(d.x) <= m_size.x * 0.5f && Mathf.Abs(d.y) <= m_size.y * 0.5f && Mathf.Abs(d.z) <= m_size.z * 0.5f;
        }
    }
}
