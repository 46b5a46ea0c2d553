// Stand-in for the engine's host services: time, input, screen, application, saved preferences, resources and the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime => inFixed ? fixedDeltaTime : Engine.FrameTime * timeScale;
        public static float unscaledDeltaTime => Engine.FrameTime;
        /// <summary>
        /// Advances by the fixed frame length each frame, not by wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        internal static bool inFixed;
        internal static void Reset() { time = 0; realtimeSinceStartup = 0; frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; }
        internal static void BeginFrame() { frameCount++; time += Engine.FrameTime * timeScale; realtimeSinceStartup += Engine.FrameTime; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId, tapCount;
        public float deltaTime;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<string> pressed = new HashSet<string>(), held = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly List<Touch> touchList = new List<Touch>();
        public static Vector3 mousePosition { get; set; }
        // Host: the characters typed in the coming frame ('\b' a backspace).
        public static string inputString { get; set; } = "";

        // Host: a button (or "mouse0") pressed for the coming frame.
        public static void Press(string button) { pressed.Add(button); held.Add(button); }
        // Host: a click at a screen position for the coming frame.
        public static void Click(Vector3 position) { mousePosition = position; Press("mouse0"); }
        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void AddTouch(Touch t) => touchList.Add(t);
        /// <summary>
        /// Touches last only one frame, so the host must add a touch again for each frame it should
        /// stay down; in Unity a touch stays listed for as long as the finger stays down.
        /// </summary>
        internal static void EndFrame() { pressed.Clear(); held.Clear(); touchList.Clear(); inputString = ""; }
        internal static void Reset() { EndFrame(); axes.Clear(); mousePosition = Vector3.zero; }

        public static bool GetButtonDown(string name) => pressed.Contains(name);
        public static bool GetMouseButtonDown(int button) => pressed.Contains("mouse" + button);
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
        /// <summary>
        /// Returns the value the host set, just as GetAxis does. In Unity, GetAxis is smoothed and
        /// GetAxisRaw is not, so the two can differ there.
        /// </summary>
        public static float GetAxisRaw(string name) => GetAxis(name);
        public static int touchCount => touchList.Count;
        public static Touch GetTouch(int index) => touchList[index];
        public static Touch[] touches => touchList.ToArray();
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }

    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
        static ScreenOrientation turned;
        // Turning to or from landscape swaps the screen's sides, as the device's screen does.
        public static ScreenOrientation orientation
        {
            get => turned;
            set { turned = value; if (value is > ScreenOrientation.Unknown and < ScreenOrientation.AutoRotation && value >= ScreenOrientation.LandscapeLeft != width > height) (width, height) = (height, width); }
        }
        /// <summary>
        /// Each reset gives a fixed 640 by 960 portrait screen rather than the device's real size.
        /// </summary>
        internal static void Reset() { width = 640; height = 960; orientation = ScreenOrientation.Portrait; }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        // Host: every scene loaded since the last reset, in order.
        public static readonly List<string> loadedLevels = new List<string>();
        // Host: what Quit and OpenURL were asked for; there is no process to end and no browser.
        public static bool quitRequested { get; private set; }
        public static string openedURL { get; private set; }
        public static void LoadLevel(string name) => Engine.pendingLevel = name;
        public static void Quit() => quitRequested = true;
        public static void OpenURL(string url) => openedURL = url;
        internal static void Reset() { loadedLevelName = ""; loadedLevels.Clear(); quitRequested = false; openedURL = null; }
    }

    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, object> values = new Dictionary<string, object>();

        // Host: where the save lives; it is read now and written by Save.
        public static void Open(string path)
        {
            file = path;
            values = new Dictionary<string, object>();
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var p = line.Split('\t');
                if (p.Length < 3) continue;
                var key = Uri.UnescapeDataString(p[1]);
                var v = Uri.UnescapeDataString(p[2]);
                values[key] = p[0] == "i" ? int.Parse(v) : p[0] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
            }
        }
        /// <summary>
        /// Only this call writes the file, whereas Unity also writes preferences on its own when
        /// the application quits.
        /// </summary>
        public static void Save()
        {
            if (file == null) return;
            File.WriteAllLines(file, values.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t" +
                Uri.EscapeDataString(kv.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString())));
        }
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> blanks = new Dictionary<string, Object>();
        internal static void Reset() { assets.Clear(); blanks.Clear(); }

        // Host: an asset the game may load by path.
        public static void Register(string path, Object asset) => assets[path] = asset;

        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            // Unity returns null for a missing path or a wrong type; here the caller gets the
            // blank below instead.
            if (assets.TryGetValue(path, out var a) && type.IsInstanceOfType(a)) return a;
            // Missing art: a blank placeholder of the asked type, named after the path.
            if (!blanks.TryGetValue(path + "|" + type.Name, out var blank))
            {
                blank = type == typeof(GameObject) || type == typeof(Object) ? Engine.Prefab(path) : (Object)Activator.CreateInstance(type, true);
                blank.name = path;
                blanks[path + "|" + type.Name] = blank;
            }
            return blank;
        }
        public static Object[] LoadAll(string path) => assets.Where(kv => kv.Key.StartsWith(path + "/")).Select(kv => kv.Value).ToArray();
        public static Object[] LoadAll(string path, Type type) => LoadAll(path).Where(type.IsInstanceOfType).ToArray();
    }

    public static class Debug
    {
        // Host: the log, kept for the test and example that read it.
        public static readonly List<string> messages = new List<string>();
        public static void Log(object message) { messages.Add(message?.ToString()); }
        public static void LogError(object message) => Log("Error: " + message);
        public static void LogException(Exception e) { Log("Exception: " + e); Console.Error.WriteLine(e); }
    }
}
