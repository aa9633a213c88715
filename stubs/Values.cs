// Stand-in for the Unity engine's value types, clock, random numbers and stored preferences: only
// the members that the game's scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// No == operator is defined here, unlike Unity, whose Vector3 == allows a tiny difference.
    /// </summary>
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 0 ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 toTarget = target - current;
            float distance = toTarget.magnitude;
            return distance <= maxDistanceDelta ? target : current + toTarget / distance * maxDistanceDelta;
        }
    }

    public struct Vector4
    {
        public float x, y, z, w;

        public static implicit operator Vector4(Color c) => new Vector4 { x = c.r, y = c.g, z = c.b, w = c.a };
        public static implicit operator Color(Vector4 v) => new Color(v.x, v.y, v.z, v.w);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        // Turns about z, then x, then y, as the engine does.
        public static Quaternion Euler(float x, float y, float z) =>
            new Quaternion(0, Half(Math.Sin, y), 0, Half(Math.Cos, y))
            * new Quaternion(Half(Math.Sin, x), 0, 0, Half(Math.Cos, x))
            * new Quaternion(0, 0, Half(Math.Sin, z), Half(Math.Cos, z));

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        static float Half(Func<double, double> f, float degrees) => (float)f(degrees * Math.PI / 360);

        // Faces along forward with the world's up kept up; a zero direction gives identity.
        public static Quaternion LookRotation(Vector3 forward)
        {
            if (forward.magnitude == 0)
                return identity;
            Vector3 f = forward.normalized;
            return Euler((float)(-Math.Asin(f.y) * 180 / Math.PI), (float)(Math.Atan2(f.x, f.z) * 180 / Math.PI), 0);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color black => new Color(0, 0, 0, 1);
    }

    public static class Mathf
    {
        public static float Clamp01(float value) => value < 0 ? 0 : value > 1 ? 1 : value;
        public static float InverseLerp(float a, float b, float value) => a != b ? Clamp01((value - a) / (b - a)) : 0;
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        /// <summary>
        /// Never returns max here, because NextDouble stays below 1; Unity's float Range can return
        /// max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
        public static int Range(int min, int max) => source.Next(min, max);
    }

    public static class Time
    {
        public static float deltaTime, time, timeScale = 1;
    }

    public class HideInInspector : Attribute
    {
    }

    /// <summary>Stored preferences, kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object v) ? (int)v : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out object v) ? (string)v : defaultValue;
        public static void SetString(string key, string value) => prefs[key] = value;
        /// <summary>
        /// Save does nothing and the prefs end with the process, whereas Unity writes them to disk.
        /// </summary>
        public static void Save() { }
        public static void DeleteAll() => prefs.Clear();
    }
}
