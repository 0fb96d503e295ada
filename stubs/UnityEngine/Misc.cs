// Stand-in for the Unity engine: saved prefs, log, links, input, renderers, sprites, audio and
// animation. Not Unity's code; the host (example/) sets the input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    // In memory, saved to PlayerPrefs.txt in the working directory and loaded on first use.
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FileName)
                        ? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(kv => kv[0], kv => int.Parse(kv[1]))
                        : new Dictionary<string, int>();
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); }
        public static void Save() { File.WriteAllLines(FileName, Values.Select(kv => kv.Key + "=" + kv.Value)); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogError(object message) { Log("error: " + message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Application
    {
        public static void OpenURL(string url) { Console.WriteLine("open: " + url); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { A, D, S, W }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
        public Vector2 position;
    }

    // Set by the host; no keys, mouse or axes here.
    public static class Input
    {
        public static Vector3 acceleration;
        public static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static float GetAxisRaw(string axisName) { return 0; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
    }

    // Counts as seen while enabled on an active object.
    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    // A named blank placeholder for the art.
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound: " + clip.name); }
    }

    // The art stands in as a map from trigger ("" = on activation) to the function its clip
    // ends with, sent to the object 0.5 s later. The last trigger or state is kept.
    public class Animator : Behaviour
    {
        public Dictionary<string, string> clipEnds = new Dictionary<string, string>();
        public string state = "";

        public void SetTrigger(string name)
        {
            state = name;
            Fire(name);
        }

        public void Play(string stateName) { state = stateName; }

        internal void Fire(string trigger)
        {
            if (clipEnds.TryGetValue(trigger, out var method))
                Engine.AfterClip(gameObject, method);
        }
    }
}
