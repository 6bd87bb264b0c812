// Stand-in for UnityEngine: Debug, Mathf, Vector3, Vector4, Color, Random, Cursor and Scripting.Preserve.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Mathf
    {
        public static float Max(float a, float b) => a > b ? a : b;
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        // Turns current toward target by at most maxRadiansDelta (negative turns away, at most until opposite)
        // while its length moves toward target's by at most maxMagnitudeDelta.
        public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
        {
            float currentLength = Length(current), targetLength = Length(target);
            if (currentLength <= 1e-6f || targetLength <= 1e-6f)
            {
                Vector3 d = target.Minus(current);
                float dl = Length(d);
                return dl <= maxMagnitudeDelta ? target : current.Plus(Scale(d, maxMagnitudeDelta / dl));
            }
            Vector3 from = Scale(current, 1f / currentLength), to = Scale(target, 1f / targetLength);
            float cos = Math.Clamp(Dot(from, to), -1f, 1f), angle = MathF.Acos(cos);
            Vector3 side = to.Minus(Scale(from, cos));
            if (Length(side) <= 1e-6f)
                side = Cross(from, MathF.Abs(from.x) < 0.9f ? new Vector3(1f, 0f, 0f) : new Vector3(0f, 1f, 0f));
            side = Scale(side, 1f / Length(side));
            float turn = Math.Clamp(maxRadiansDelta, angle - MathF.PI, angle);
            float length = currentLength + Math.Clamp(targetLength - currentLength, -maxMagnitudeDelta, maxMagnitudeDelta);
            return Scale(Scale(from, MathF.Cos(turn)).Plus(Scale(side, MathF.Sin(turn))), length);
        }

        Vector3 Plus(Vector3 b) => new Vector3(x + b.x, y + b.y, z + b.z);
        Vector3 Minus(Vector3 b) => new Vector3(x - b.x, y - b.y, z - b.z);
        static Vector3 Scale(Vector3 a, float s) => new Vector3(a.x * s, a.y * s, a.z * s);
        static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        static float Length(Vector3 a) => MathF.Sqrt(Dot(a, a));
        static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }

    public struct Vector4
    {
        public float x, y, z, w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public static Color red => new Color(1f, 0f, 0f, 1f);
        public static Color cyan => new Color(0f, 1f, 1f, 1f);
        public static Color magenta => new Color(1f, 0f, 1f, 1f);

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Vector4(Color c) => new Vector4(c.r, c.g, c.b, c.a);
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>
        /// This draws from an unseeded System.Random, so the result can equal min but never max.
        /// Unity's float Range can also return max, and Unity can be seeded through InitState,
        /// which this stub lacks.
        /// </summary>
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        /// <summary>
        /// In this stub, setting these fields only stores the value. In Unity, Locked pins the
        /// cursor to the centre of the view, and visible hides or shows it.
        /// </summary>
        public static CursorLockMode lockState;
        public static bool visible = true;
    }
}

namespace UnityEngine.Scripting
{
    public class PreserveAttribute : Attribute
    {
    }
}
