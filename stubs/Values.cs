// Stand-in for the Unity engine: the value types that the scripts use (vectors, rotations, rays, rects).
// Left-handed, y up, z forward, angles in degrees, as in the engine. System.Numerics does the arithmetic.
using System;
using N = System.Numerics;

namespace UnityEngine
{
    public enum Space { World, Self }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Space, Return, Escape, UpArrow, DownArrow, RightArrow, LeftArrow, Mouse0, Mouse1, Mouse2
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        /// <summary>
        /// Index 0 gives x, 1 gives y, and every other index gives z. Unity's indexer can be
        /// written and throws IndexOutOfRangeException outside 0 to 2.
        /// </summary>
        internal float this[int i] => i == 0 ? x : i == 1 ? y : z;
        public float magnitude => MathF.Sqrt(Dot(this, this));
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        /// <summary>A critically damped spring toward target, settling in about smoothTime seconds.</summary>
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            // Unlike Unity's SmoothDamp, there is no maxSpeed or deltaTime argument and no check
            // that keeps the result from passing the target; Time.deltaTime is always used.
            float omega = 2f / MathF.Max(0.0001f, smoothTime);
            float k = omega * Time.deltaTime;
            float decay = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
            Vector3 change = current - target;
            Vector3 pull = (currentVelocity + change * omega) * Time.deltaTime;
            currentVelocity = (currentVelocity - pull * omega) * decay;
            return target + (change + pull) * decay;
        }

        internal N.Vector3 Numeric => new N.Vector3(x, y, z);
        internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        N.Quaternion Numeric => new N.Quaternion(x, y, z, w);
        static Quaternion From(N.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);
        internal Quaternion normalized => From(N.Quaternion.Normalize(Numeric));
        internal Quaternion inverse => From(N.Quaternion.Inverse(Numeric));

        public static Quaternion AngleAxis(float angle, Vector3 axis) =>
            From(N.Quaternion.CreateFromAxisAngle(axis.normalized.Numeric, angle * MathF.PI / 180f));

        /// <summary>Turns about z, then x, then y.</summary>
        public static Quaternion Euler(float x, float y, float z) =>
            AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);

        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 f = forward.normalized;
            if (f.magnitude == 0) return identity;
            Vector3 r = Vector3.Cross(upwards, f).normalized;
            if (r.magnitude == 0) r = Vector3.right;
            Vector3 u = Vector3.Cross(f, r);
            return From(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(r.x, r.y, r.z, 0, u.x, u.y, u.z, 0, f.x, f.y, f.z, 0, 0, 0, 0, 1)));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => From(a.Numeric * b.Numeric);
        public static Vector3 operator *(Quaternion q, Vector3 v) => Vector3.From(N.Vector3.Transform(v.Numeric, q.Numeric));
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }

        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct Plane
    {
        Vector3 normal;
        float distance;

        public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, inPoint); }

        /// <summary>True when the ray meets the plane ahead of its origin; enter is the distance along it.</summary>
        public bool Raycast(Ray ray, out float enter)
        {
            float along = Vector3.Dot(ray.direction, normal);
            enter = along == 0 ? 0 : -(Vector3.Dot(ray.origin, normal) + distance) / along;
            return enter > 0;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color red => new Color(1, 0, 0, 1);
        public static Color green => new Color(0, 1, 0, 1);
        public static Color blue => new Color(0, 0, 1, 1);
        public static Color yellow => new Color(1, 0.92f, 0.016f, 1);
    }

    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        internal Vector3 min => center - size / 2;
        internal Vector3 max => center + size / 2;
    }

    public struct Matrix4x4
    {
        public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;

        public static Matrix4x4 identity => new Matrix4x4 { m00 = 1, m11 = 1, m22 = 1, m33 = 1 };
    }
}
