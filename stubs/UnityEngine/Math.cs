// Stand-in for the Unity engine's maths types (Vector3, Vector2, Quaternion, Mathf, Ray, Color).
// System.Numerics does the quaternion work; the engine's Euler order is Z, then X, then Y.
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

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
        public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator -(Vector3 a)
        {
            return new Vector3(-a.x, -a.y, -a.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator *(float d, Vector3 a)
        {
            return a * d;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }

        internal System.Numerics.Vector3 ToNumerics()
        {
            return new System.Numerics.Vector3(x, y, z);
        }

        internal static Vector3 FromNumerics(System.Numerics.Vector3 v)
        {
            return new Vector3(v.X, v.Y, v.Z);
        }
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

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        /// <summary>
        /// The angles about X, Y and Z, each read back in 0..360.
        /// </summary>
        public Vector3 eulerAngles
        {
            // Only readable here, unlike Unity, where eulerAngles can also be set.
            get
            {
                Vector3 f = this * Vector3.forward;
                Vector3 u = this * Vector3.up;
                Vector3 r = this * Vector3.right;
                float pitch = MathF.Atan2(-f.y, MathF.Sqrt(f.x * f.x + f.z * f.z));
                if (MathF.Abs(f.y) < 0.99999f)
                {
                    return Degrees(pitch, MathF.Atan2(f.x, f.z), MathF.Atan2(r.y, u.y));
                }
                // Looking straight up or down: yaw and roll turn about the same axis.
                return Degrees(pitch, MathF.Atan2(-r.z, r.x), 0f);
            }
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return FromNumerics(a.ToNumerics() * b.ToNumerics());
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            return Vector3.FromNumerics(System.Numerics.Vector3.Transform(point.ToNumerics(), rotation.ToNumerics()));
        }

        /// <summary>
        /// Internal and taking only a Vector3 here, unlike Unity, where Quaternion.Euler is public
        /// and also has an overload taking three floats.
        /// </summary>
        internal static Quaternion Euler(Vector3 euler)
        {
            const float rad = MathF.PI / 180f;
            return FromNumerics(System.Numerics.Quaternion.CreateFromYawPitchRoll(euler.y * rad, euler.x * rad, euler.z * rad));
        }

        internal static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            System.Numerics.Vector3 unit = System.Numerics.Vector3.Normalize(axis.ToNumerics());
            return FromNumerics(System.Numerics.Quaternion.CreateFromAxisAngle(unit, angle * MathF.PI / 180f));
        }

        /// <summary>
        /// Internal here, unlike Unity, where Quaternion.Inverse is public.
        /// </summary>
        internal static Quaternion Inverse(Quaternion rotation)
        {
            return FromNumerics(System.Numerics.Quaternion.Inverse(rotation.ToNumerics()));
        }

        /// <summary>
        /// The rotation whose forward axis points along forward, with its up axis towards up.
        /// </summary>
        internal static Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            // The up vector must be passed here and the method is internal, unlike Unity, where
            // LookRotation is public and up defaults to Vector3.up.
            System.Numerics.Vector3 f = System.Numerics.Vector3.Normalize(forward.ToNumerics());
            System.Numerics.Vector3 r = System.Numerics.Vector3.Normalize(System.Numerics.Vector3.Cross(up.ToNumerics(), f));
            System.Numerics.Vector3 u = System.Numerics.Vector3.Cross(f, r);
            System.Numerics.Matrix4x4 basis = new System.Numerics.Matrix4x4(
                r.X, r.Y, r.Z, 0f,
                u.X, u.Y, u.Z, 0f,
                f.X, f.Y, f.Z, 0f,
                0f, 0f, 0f, 1f);
            return FromNumerics(System.Numerics.Quaternion.CreateFromRotationMatrix(basis));
        }

        private static Vector3 Degrees(float x, float y, float z)
        {
            return new Vector3(Wrap(x), Wrap(y), Wrap(z));
        }

        private static float Wrap(float radians)
        {
            float degrees = radians * 180f / MathF.PI % 360f;
            degrees = degrees <= 0f ? degrees + 360f : degrees;
            return degrees >= 360f ? 0f : degrees;
        }

        internal System.Numerics.Quaternion ToNumerics()
        {
            return new System.Numerics.Quaternion(x, y, z, w);
        }

        private static Quaternion FromNumerics(System.Numerics.Quaternion q)
        {
            return new Quaternion(q.X, q.Y, q.Z, q.W);
        }
    }

    public static class Mathf
    {
        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        /// <summary>
        /// Math.Clamp throws an ArgumentException when min is greater than max; Unity's Mathf.Clamp
        /// does not throw there, but gives min when value is below min, or else max when value is
        /// above max.
        /// </summary>
        public static float Clamp(float value, float min, float max)
        {
            return Math.Clamp(value, min, max);
        }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = Vector3.FromNumerics(System.Numerics.Vector3.Normalize(direction.ToNumerics()));
        }

        public Vector3 origin { get; }

        public Vector3 direction { get; }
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

        public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
    }
}
