// Engine stand-in, not Unity: the value types and static services that the game's scripts call.
// Devices are plain: a log line, a sound or a vibration is printed through Host.output, and saved
// PlayerPrefs live in memory only.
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

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public override string ToString()
        {
            return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ", " + z.ToString("F2") + ")";
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1f, 1f, 1f); } }
        public static Color green { get { return new Color(0f, 1f, 0f); } }
        public static Color yellow { get { return new Color(1f, 0.92156863f, 0.015686275f); } }
        public static Color red { get { return new Color(1f, 0f, 0f); } }

        public override string ToString()
        {
            // Unity's Color.ToString prints every colour in RGBA form; this stub names white,
            // green, yellow and red instead.
            return this.Equals(white) ? "white" : this.Equals(green) ? "green" : this.Equals(yellow) ? "yellow" : this.Equals(red) ? "red"
                : "RGBA(" + r.ToString("F3") + ", " + g.ToString("F3") + ", " + b.ToString("F3") + ", " + a.ToString("F3") + ")";
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class Mathf
    {
        public static float Abs(float f)
        {
            return System.Math.Abs(f);
        }

        /// <summary>
        /// Both Clamp overloads call System.Math.Clamp, which throws when min is greater than max;
        /// Unity's Mathf.Clamp does not throw.
        /// </summary>
        public static int Clamp(int value, int min, int max)
        {
            return System.Math.Clamp(value, min, max);
        }

        public static float Clamp(float value, float min, float max)
        {
            return System.Math.Clamp(value, min, max);
        }

        /// <summary>Halves round to the even number, as in Unity.</summary>
        public static int RoundToInt(float f)
        {
            return (int)System.Math.Round(f);
        }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>The upper bound is left out.</summary>
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }

        /// <summary>
        /// NextDouble stays below 1, so max is left out here, unlike Unity, whose float Range
        /// includes max.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (float)generator.NextDouble() * (max - min);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed and writable here; in Unity these are read-only and report the actual screen.
        /// </summary>
        public static int width = 1080, height = 1920;
    }

    public static class Time
    {
        public static float deltaTime, timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Input
    {
        internal static bool held, up, pressed;

        /// <summary>
        /// Only button 0 is simulated here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && up;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Host.output(message + "");
        }
    }

    /// <summary>Ints and strings kept in memory; 0 and "" when a key is unset.</summary>
    public static class PlayerPrefs
    {
        internal static readonly SortedDictionary<string, object> saved = new SortedDictionary<string, object>();

        public static int GetInt(string key)
        {
            return saved.TryGetValue(key, out object value) && value is int number ? number : 0;
        }

        public static void SetInt(string key, int value)
        {
            saved[key] = value;
        }

        public static string GetString(string key)
        {
            return saved.TryGetValue(key, out object value) && value is string text ? text : "";
        }

        public static void SetString(string key, string value)
        {
            saved[key] = value;
        }

        public static void DeleteAll()
        {
            saved.Clear();
        }
    }

    public static class Application
    {
        /// <summary>Replaces the scene with a fresh build of scene index at the end of the frame.</summary>
        public static void LoadLevelAsync(int index)
        {
            Host.RequestLoad(index);
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Host.output("vibrate");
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

    public class AddComponentMenu : System.Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
