// Stand-in for the Unity engine's value types and static services: Vector3, Quaternion, Time, Input,
// PlayerPrefs (kept in memory for the run), Application (scene loads, URLs printed), Random, Debug,
// Resources, Handheld, WaitForSeconds, and the Android bridge (prints the call; there is no Android here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }

        public override string ToString()
        {
            return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ", " + z.ToString("0.##") + ")";
        }
    }

    public struct Quaternion
    {
        /// <summary>
        /// A default struct with no components here; Unity's identity is (0, 0, 0, 1).
        /// </summary>
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keysDown.Contains(key);
        }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        /// <summary>
        /// Does nothing here, while Unity writes the prefs to disk.
        /// </summary>
        public static void Save()
        {
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get { return Engine.LoadedLevel; } }

        public static void LoadLevel(string name)
        {
            Engine.LoadLevel(name);
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("open URL: " + url);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Does nothing here, while Unity starts an unload and returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Console.WriteLine("vibrate");
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AndroidJavaObject
    {
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public T CallStatic<T>(string method, params object[] args)
        {
            Console.WriteLine("android: " + className + "." + method + "()");
            // No Java method runs here, so the result is always default(T).
            return default(T);
        }
    }
}

namespace UnityEngine.Events
{
}

namespace UnityEngine.SocialPlatforms
{
}
