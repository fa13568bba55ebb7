// Stand-in for UnityEngine's runtime services: Time, Input, Debug, Application, Random, Screen,
// Cursor, Resources, coroutine yields and the script attributes. The host sets what the player
// would (time step, keys, paths); see EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class HelpURLAttribute : Attribute { public readonly string URL; public HelpURLAttribute(string url) { URL = url; } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public readonly string componentMenu; public AddComponentMenu(string menuName) { componentMenu = menuName; } }

    // Advanced by the host's frame step: deltaTime = dt * timeScale.
    public static class Time
    {
        internal static double now;
        internal static float delta, unscaledDelta;
        internal static bool inFixed;
        /// <summary>
        /// Inside a fixed step this still gives the frame's time, unlike Unity, where Time.time
        /// read in FixedUpdate gives Time.fixedTime.
        /// </summary>
        public static float time => (float)now;
        public static float deltaTime => inFixed ? fixedDeltaTime : delta;
        public static float unscaledDeltaTime => unscaledDelta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDelta = dt;
            // deltaTime is not capped here, unlike Unity, which limits it to Time.maximumDeltaTime
            // after a long frame.
            delta = dt * timeScale; now += delta;
        }
        internal static void Reset()
        {
            now = 0; delta = unscaledDelta = 0; inFixed = false;
            frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
    }

    // Keys, axes, buttons and the mouse as the host sets them; a "down" or "up" lasts one frame.
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), tapped = new HashSet<KeyCode>();
        static readonly HashSet<string> buttons = new HashSet<string>(), buttonsDown = new HashSet<string>();
        static readonly HashSet<int> mouse = new HashSet<int>(), mouseDown = new HashSet<int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// An axis the host never set reads as 0 here, unlike Unity, which throws an
        /// ArgumentException for an axis not set up in the Input Manager; GetButtonDown gives false
        /// for an unknown button where Unity throws in the same way.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
        public static bool GetMouseButton(int button) => mouse.Contains(button);
        public static bool GetMouseButtonDown(int button) => mouseDown.Contains(button);
        public static Vector3 mousePosition { get; set; }

        // Host side.
        public static void PressKey(KeyCode k) { if (held.Add(k)) down.Add(k); }
        public static void ReleaseKey(KeyCode k) => held.Remove(k);
        public static void TapKey(KeyCode k) { PressKey(k); tapped.Add(k); }
        public static void SetAxis(string name, float v) => axes[name] = v;
        public static void SetButton(string name, bool isHeld)
        {
            if (isHeld && buttons.Add(name)) buttonsDown.Add(name);
            if (!isHeld) buttons.Remove(name);
        }
        public static void SetMouseButton(int b, bool isHeld)
        {
            if (isHeld && mouse.Add(b)) mouseDown.Add(b);
            if (!isHeld) mouse.Remove(b);
        }

        // End of a frame: downs are over; tapped keys are released.
        internal static void EndFrame()
        {
            down.Clear(); buttonsDown.Clear(); mouseDown.Clear();
            foreach (KeyCode k in tapped) ReleaseKey(k);
            tapped.Clear();
        }
        internal static void Reset()
        {
            EndFrame(); held.Clear(); buttons.Clear(); mouse.Clear(); axes.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    // Prints to the console and raises Application's log events.
    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);

        static void Write(LogType type, object message, string stackTrace = null)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : "[" + type + "] " + text);
            Application.Raise(text, stackTrace ?? new StackTrace(2, false).ToString(), type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        public static string dataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Data").Replace('\\', '/');
        public static string persistentDataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData").Replace('\\', '/');
        // The player would close; the host reads EngineHost.QuitRequested.
        public static void Quit() => EngineHost.quit = true;
    }

    // Unity's generator, seedable by the host with InitState.
    public static class Random
    {
        static System.Random rng = new System.Random();
        /// <summary>
        /// The same seed gives a different sequence here than in Unity, whose generator is not
        /// System.Random.
        /// </summary>
        public static void InitState(int seed) => rng = new System.Random(seed);
        // max excluded; min when max <= min.
        public static int Range(int min, int max) => max <= min ? min : (int)(min + (long)(rng.NextDouble() * ((long)max - min)));
        // Both ends included.
        public static float Range(float min, float max) => min + (max - min) * value;
        public static float value => (float)(rng.Next(0, 16777217) / 16777216.0);
    }

    public static class Screen
    {
        /// <summary>
        /// Both sizes are plain settable values with a fixed default and no window behind them,
        /// unlike Unity, where Screen.width and Screen.height are read-only and report the real
        /// display size.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public class YieldInstruction { }

    // Resumes the coroutine once the scaled time has advanced by seconds.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // A coroutine started with StartCoroutine; yield it to wait until it is over.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object wait;
        double until;
        int frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner; this.routine = routine; stack.Push(routine);
        }

        // Runs until the next yield that waits (a nested IEnumerator runs in place).
        internal void Step()
        {
            frame = Time.frameCount;
            while (!done)
            {
                if (owner.destroyed || !owner.go.activeInHierarchy) { done = true; return; }
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count > 0) continue;
                    done = true;
                    // Whoever yielded this coroutine goes on at once.
                    foreach (Coroutine c in Engine.coroutines.ToArray()) if (c.wait == this && !c.done) c.Step();
                    return;
                }
                wait = top.Current;
                if (wait is IEnumerator nested) { stack.Push(nested); continue; }
                if (wait is Coroutine cw && cw.done) continue;
                if (wait is WaitForSeconds w) until = Time.now + w.seconds;
                return;
            }
        }

        // null and anything else: the next frame; WaitForSeconds: its time has come; a Coroutine: it is over.
        internal bool Ready()
        {
            if (done || frame == Time.frameCount) return false;
            if (wait is WaitForSeconds) return Time.now + 1e-5 >= until;
            if (wait is Coroutine c) return c.done;
            return true;
        }
    }

    // Placeholder assets under Root, found by path with any extension (case-insensitive).
    public static class Resources
    {
        static string root;
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        // Prefabs the host made (see EngineHost.MakeAsset), by Resources path.
        public static Dictionary<string, GameObject> Prefabs { get; } = new Dictionary<string, GameObject>();

        // Default: "Resources" beside the running assembly, else src/Resources above the current directory.
        public static string Root
        {
            get
            {
                if (root != null) return root;
                string beside = Path.Combine(AppContext.BaseDirectory, "Resources");
                if (Directory.Exists(beside)) return root = beside;
                for (var d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources"))) return root = Path.Combine(d.FullName, "src", "Resources");
                return root = beside;
            }
            set => root = value;
        }

        // A GameObject is a blank prefab (not in the scene) unless Prefabs holds one for the path;
        // anything else is a new T named after the file. null when there is no such file.
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject) && Prefabs.TryGetValue(path, out GameObject p)) return (T)(Object)p;
            string key = typeof(T).FullName + ":" + path;
            if (cache.TryGetValue(key, out Object o)) return (T)o;
            string file = FindFile(path);
            if (file == null) return null;
            string name = Path.GetFileNameWithoutExtension(file);
            if (typeof(T) == typeof(GameObject)) o = new GameObject(name, true);
            else { o = (Object)Activator.CreateInstance(typeof(T)); o.name = name; }
            cache[key] = o;
            return (T)o;
        }

        static string FindFile(string path)
        {
            string[] parts = path.Replace('\\', '/').Trim('/').Split('/');
            string dir = Root;
            for (int i = 0; i < parts.Length; i++)
            {
                if (!Directory.Exists(dir)) return null;
                string next = null;
                if (i < parts.Length - 1)
                {
                    foreach (string d in Directory.GetDirectories(dir))
                        if (string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) { next = d; break; }
                }
                else
                {
                    foreach (string f in Directory.GetFiles(dir))
                        if (!f.EndsWith(".meta") && string.Equals(Path.GetFileNameWithoutExtension(f), parts[i], StringComparison.OrdinalIgnoreCase)) { next = f; break; }
                }
                if (next == null) return null;
                dir = next;
            }
            return dir;
        }

        internal static void Reset() => cache.Clear();
    }
}
