// Stand-in for Unity's engine (UnityEngine, UnityEngine.SceneManagement, UnityEngine.Serialization):
// the values, static services and attributes that the game's scripts call.
using System;
using System.Collections.Generic;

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
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        // Turns about z, then x, then y, in degrees.
        public static Quaternion Euler(float x, float y, float z)
        {
            double rx = x * Math.PI / 360, ry = y * Math.PI / 360, rz = z * Math.PI / 360;
            double cx = Math.Cos(rx), sx = Math.Sin(rx), cy = Math.Cos(ry), sy = Math.Sin(ry), cz = Math.Cos(rz), sz = Math.Sin(rz);
            return new Quaternion
            {
                x = (float)(cy * sx * cz + sy * cx * sz),
                y = (float)(sy * cx * cz - cy * sx * sz),
                z = (float)(cy * cx * sz - sy * sx * cz),
                w = (float)(cy * cx * cz + sy * sx * sz)
            };
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max)
        {
            return Math.Min(Math.Max(value, min), max);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return min < max ? random.Next(min, max) : min;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static readonly LocationService location = new LocationService();

        public static bool GetKeyDown(KeyCode key)
        {
            return key == KeyCode.Escape && Runtime.escape;
        }
    }

    public struct LocationInfo
    {
        public float latitude;
        public float longitude;
    }

    // The phone's location service (see Phone).
    public class LocationService
    {
        bool started;

        public bool isEnabledByUser
        {
            get { return Phone.locationEnabled; }
        }

        public LocationInfo lastData
        {
            get { return started && Phone.locationEnabled ? new LocationInfo { latitude = Phone.latitude, longitude = Phone.longitude } : new LocationInfo(); }
        }

        /// <summary>
        /// Takes effect at once, so lastData holds the phone's position straight away; Unity's
        /// service first passes through an Initializing status.
        /// </summary>
        public void Start()
        {
            started = true;
        }
    }

    public static class Application
    {
        public static string version { get; set; }
        public static int targetFrameRate { get; set; }

        public static void Quit()
        {
            Debug.Log("Application quit");
            Runtime.quit = true;
        }

        /// <summary>
        /// Opens nothing: it logs the address and, through OpenApp, sends the focus-loss and pause
        /// messages that leaving for a browser brings, until Runtime.Resume.
        /// </summary>
        public static void OpenURL(string url)
        {
            Runtime.OpenApp("the web page " + url);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in memory only and Runtime.Reset clears them, whereas Unity keeps
        /// PlayerPrefs on the device between runs.
        /// </summary>
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object value) && value is int number ? number : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object value) && value is string text ? text : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }
    }

    public class WaitForSeconds
    {
        internal readonly double seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            Runtime.sceneToLoad = sceneName;
        }
    }
}

namespace UnityEngine.Serialization
{
    // The scripts name this namespace and use nothing in it.
    internal static class Unused
    {
    }
}
