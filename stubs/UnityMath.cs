// Stand-in for the Unity engine (UnityEngine): Transform and the vector, rotation and number types.
using System;
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (parent != null)
            {
                parent.children.RemoveAll(c => ReferenceEquals(c, this));
            }
            parent = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            Engine.Refresh(gameObject);
        }

        Vector3 LossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(parent.LossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.LossyScale, localPosition); }
            set
            {
                localPosition = parent == null ? value : Vector3.Scale(Quaternion.Inverse(parent.rotation) * (value - parent.position), Vector3.Inverse(parent.LossyScale));
            }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public void LookAt(Vector3 worldPosition)
        {
            if (worldPosition != position)
            {
                rotation = Quaternion.LookRotation(worldPosition - position);
            }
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

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

        internal N.Vector3 N { get { return new N.Vector3(x, y, z); } }

        internal static Vector3 From(N.Vector3 v)
        {
            return new Vector3(v.X, v.Y, v.Z);
        }

        internal static Vector3 Inverse(Vector3 v)
        {
            return new Vector3(1 / v.x, 1 / v.y, 1 / v.z);
        }

        public static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        public static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (a - b).magnitude;
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Mathf.Clamp(t, 0, 1);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        public override bool Equals(object other)
        {
            return other is Vector3 v && this == v;
        }

        public override int GetHashCode()
        {
            return N.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
        }
    }

    /// <summary>Unity's rotations; the math is handed on to System.Numerics.</summary>
    public struct Quaternion
    {
        N.Quaternion q;

        Quaternion(N.Quaternion q)
        {
            this.q = q;
        }

        public static Quaternion identity { get { return new Quaternion(N.Quaternion.Identity); } }

        /// <summary>Unity's order: z, then x, then y, in degrees.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
        }

        public Vector3 eulerAngles
        {
            get
            {
                N.Quaternion n = q.IsIdentity ? N.Quaternion.Identity : N.Quaternion.Normalize(q);
                float x = (float)Math.Asin(Math.Clamp(2 * (n.W * n.X - n.Y * n.Z), -1, 1));
                float y = (float)Math.Atan2(2 * (n.W * n.Y + n.X * n.Z), 1 - 2 * (n.X * n.X + n.Y * n.Y));
                float z = (float)Math.Atan2(2 * (n.W * n.Z + n.X * n.Y), 1 - 2 * (n.X * n.X + n.Z * n.Z));
                return new Vector3(Degrees(x), Degrees(y), Degrees(z));
            }
        }

        static float Degrees(float radians)
        {
            float d = radians * Mathf.Rad2Deg % 360;
            return d < 0 ? d + 360 : d;
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 f = forward.normalized;
            float yaw = (float)Math.Atan2(f.x, f.z) * Mathf.Rad2Deg;
            float pitch = -(float)Math.Asin(Math.Clamp(f.y, -1, 1)) * Mathf.Rad2Deg;
            return Euler(pitch, yaw, 0);
        }

        public static Quaternion Inverse(Quaternion r)
        {
            return new Quaternion(N.Quaternion.Inverse(r.q));
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            return new Quaternion(N.Quaternion.Lerp(a.q, b.q, Mathf.Clamp(t, 0, 1)));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(a.q * b.q);
        }

        public static Vector3 operator *(Quaternion r, Vector3 v)
        {
            return Vector3.From(N.Vector3.Transform(v.N, r.q));
        }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public const float Deg2Rad = (float)Math.PI / 180f;
        public const float Rad2Deg = 180f / (float)Math.PI;

        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static float Max(float a, float b) { return Math.Max(a, b); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        /// <summary>
        /// A given seed restarts System.Random, so the numbers that follow are not the ones Unity
        /// produces for the same seed.
        /// </summary>
        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }

        /// <summary>
        /// Values here lie in [0, 1), as NextDouble never returns 1, while Unity's Random.value can
        /// also return 1.
        /// </summary>
        public static float value { get { return (float)random.NextDouble(); } }
    }
}
