// Stand-in for Unity's Mathematics package: the math functions the scripts call.
using System;

namespace Unity.Mathematics
{
    public static class math
    {
        public static int min(int a, int b) => a < b ? a : b;
        public static float min(float a, float b) => a < b ? a : b;
        public static int max(int a, int b) => a > b ? a : b;
        public static float max(float a, float b) => a > b ? a : b;

        public static float distance(float3 a, float3 b)
        {
            float3 d = b - a;
            return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static float length(float2 v) => MathF.Sqrt(v.x * v.x + v.y * v.y);

        public static float3 normalize(float3 v) => v / MathF.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);

        // Zero when the vector is too short to have a direction.
        public static float3 normalizesafe(float3 v)
        {
            float lengthSq = v.x * v.x + v.y * v.y + v.z * v.z;
            return lengthSq > 1.17549435e-38f ? v / MathF.Sqrt(lengthSq) : float3.zero;
        }

        public static float2 normalizesafe(float2 v)
        {
            float lengthSq = v.x * v.x + v.y * v.y;
            if (lengthSq <= 1.17549435e-38f)
                return float2.zero;
            float length = MathF.Sqrt(lengthSq);
            return new float2(v.x / length, v.y / length);
        }

        // Rotates v by q: v + 2w(u x v) + 2u x (u x v), u = q's vector part.
        public static float3 mul(quaternion q, float3 v)
        {
            float4 r = q.value;
            float3 u = new float3(r.x, r.y, r.z);
            float3 t = cross(u, v) * 2f;
            return v + t * r.w + cross(u, t);
        }

        static float3 cross(float3 a, float3 b) => new float3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }
}
