// Stand-in for Unity's Mathematics package: float2/3/4, float4x4, quaternion and AABB.
using System;

namespace Unity.Mathematics
{
    public struct float2
    {
        public float x, y;

        public static readonly float2 zero = default;

        public float2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    /// <summary>
    /// Only vector plus and minus, negation, and a vector times or divided by a scalar exist here.
    /// Unity's float3 also multiplies and divides two vectors component by component and accepts a
    /// scalar on the left.
    /// </summary>
    public struct float3
    {
        public float x, y, z;

        public static readonly float3 zero = default;

        public float3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static float3 operator +(float3 a, float3 b) => new float3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static float3 operator -(float3 a, float3 b) => new float3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static float3 operator -(float3 a) => new float3(-a.x, -a.y, -a.z);
        public static float3 operator *(float3 a, float b) => new float3(a.x * b, a.y * b, a.z * b);
        public static float3 operator /(float3 a, float b) => new float3(a.x / b, a.y / b, a.z / b);

        public static implicit operator float3(float v) => new float3(v, v, v);
        public static implicit operator float3(UnityEngine.Vector3 v) => new float3(v.x, v.y, v.z);
        public static implicit operator UnityEngine.Vector3(float3 v) => new UnityEngine.Vector3(v.x, v.y, v.z);

        public override string ToString() => $"float3({x}f, {y}f, {z}f)";
    }

    public struct float4
    {
        public float x, y, z, w;

        public float4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }

    // Its column c3 holds the translation.
    public struct float4x4
    {
        /// <summary>
        /// Only the translation column exists here. Unity's float4x4 also has columns c0 to c2 and
        /// the matrix operations.
        /// </summary>
        public float4 c3;
    }

    public struct quaternion
    {
        public float4 value;

        public static readonly quaternion identity = new quaternion(0f, 0f, 0f, 1f);

        public quaternion(float x, float y, float z, float w)
        {
            value = new float4(x, y, z, w);
        }

        // Rotates about x, then y, then z (angles in radians): q = qz * qy * qx.
        public static quaternion EulerXYZ(float3 xyz)
        {
            var qx = new quaternion(MathF.Sin(xyz.x * 0.5f), 0f, 0f, MathF.Cos(xyz.x * 0.5f));
            var qy = new quaternion(0f, MathF.Sin(xyz.y * 0.5f), 0f, MathF.Cos(xyz.y * 0.5f));
            var qz = new quaternion(0f, 0f, MathF.Sin(xyz.z * 0.5f), MathF.Cos(xyz.z * 0.5f));
            return Mul(Mul(qz, qy), qx);
        }

        static quaternion Mul(quaternion a, quaternion b)
        {
            float4 p = a.value, q = b.value;
            return new quaternion(
                p.w * q.x + p.x * q.w + p.y * q.z - p.z * q.y,
                p.w * q.y - p.x * q.z + p.y * q.w + p.z * q.x,
                p.w * q.z + p.x * q.y - p.y * q.x + p.z * q.w,
                p.w * q.w - p.x * q.x - p.y * q.y - p.z * q.z);
        }
    }

    public struct AABB
    {
        public float3 Center, Extents;

        public float3 Min => Center - Extents;
        public float3 Max => Center + Extents;
    }
}
