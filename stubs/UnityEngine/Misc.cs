// Stand-in for the rest of the Unity engine that the scripts call (not the engine itself): time,
// random numbers, maths, colours, the console, saved preferences, level loading, sound and
// animation. No real sound or animation: a clip or state that starts is printed.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        internal static double scaledTime;
        public static float deltaTime { get { return 0.02f * timeScale; } }
        public static float unscaledDeltaTime { get { return 0.02f; } }
        public static float time { get { return (float)scaledTime; } }
        public static int frameCount { get; private set; }

        internal static void NextFrame()
        {
            scaledTime += 0.02 * timeScale;
            frameCount++;
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        /// The upper bound is left out.
        public static int Range(int min, int max) { return generator.Next(min, max); }

        public static int RandomRange(int min, int max) { return Range(min, max); }
    }

    public static class Mathf
    {
        public static float Sqrt(float f) { return (float)System.Math.Sqrt(f); }

        public static int Clamp(int value, int min, int max) { return System.Math.Clamp(value, min, max); }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }

        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
        public static Color green { get { return new Color(0, 1, 0); } }
        public static Color red { get { return new Color(1, 0, 0); } }
    }

    public static class Debug
    {
        public static void Log(object message) { System.Console.WriteLine(message); }

        public static void LogWarning(object message) { System.Console.WriteLine("warning: " + message); }

        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    /// Kept in memory and in PlayerPrefs.txt in the working folder, one "key=value" a line.
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(FileName))
                        foreach (string[] pair in File.ReadAllLines(FileName).Select(l => l.Split('=')))
                            values[pair[0]] = int.Parse(pair[1]);
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out int value) ? value : defaultValue; }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void Save() { File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value)); }
    }

    public static class Application
    {
        /// Carried out at the end of the frame: every scene object goes, then Engine.SceneBuilder
        /// builds the level.
        public static void LoadLevel(int index) { Engine.levelToLoad = index; }
    }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play() { Debug.Log(name + " plays " + clip.name); }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1) { Debug.Log(name + " plays " + clip.name); }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    /// Keeps the state it was sent and prints it when it changes.
    public class Animator : Component
    {
        public float speed = 1;
        public string state { get; private set; }

        public void Play(string stateName) { Enter(stateName); }

        public void SetTrigger(string name) { Enter(name); }

        public void Stop() { Enter("stopped"); }

        void Enter(string stateName)
        {
            if (stateName == state) return;
            state = stateName;
            Debug.Log(name + " animator: " + stateName);
        }
    }

    public class Animation : Component
    {
        public void Stop() { }
    }

    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class HideInInspector : System.Attribute { }
}

namespace UnityEngine.SceneManagement
{
    /// The scripts only name this namespace.
    public static class SceneManager { }
}
