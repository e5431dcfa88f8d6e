// Stand-in for the Unity engine API (not Unity itself): time, screen, input, saved preferences,
// application, resources and settings. The host sets the input for each frame; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The real length of one frame, set by the host.</summary>
        public static float frameStep = 1f / 60f;
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        internal static void Advance() { deltaTime = frameStep * timeScale; time += deltaTime; }
        internal static void Reset() { frameStep = 1f / 60f; timeScale = 1; deltaTime = 0; time = 0; }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static bool lockCursor;
    }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode { Return, Space, Print, LeftControl, LeftAlt, D, E, G, I, J, K, L }

    public static class Input
    {
        static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
        static Dictionary<string, float> axes = new Dictionary<string, float>(), lastAxes = new Dictionary<string, float>();
        static bool[] mouse = new bool[3], lastMouse = new bool[3];
        static readonly List<Touch> touches = new List<Touch>();

        public static Vector3 mousePosition;
        public static Vector3 acceleration;

        /// <summary>Host: the keys held in the coming frame.</summary>
        public static void SetKeys(IEnumerable<KeyCode> held) => keys = new HashSet<KeyCode>(held);
        /// <summary>Host: the buttons and axes and their values in the coming frame.</summary>
        public static void SetAxes(IDictionary<string, float> held) => axes = new Dictionary<string, float>(held);
        public static void SetMouseButton(int b, bool down) => mouse[b] = down;
        public static void SetTouches(IEnumerable<Touch> t) { touches.Clear(); touches.AddRange(t); }

        internal static void EndFrame()
        {
            lastKeys = new HashSet<KeyCode>(keys);
            lastAxes = new Dictionary<string, float>(axes);
            lastMouse = (bool[])mouse.Clone();
        }
        internal static void Reset()
        {
            keys.Clear(); lastKeys.Clear(); axes.Clear(); lastAxes.Clear(); touches.Clear();
            mouse = new bool[3]; lastMouse = new bool[3];
            mousePosition = Vector3.zero; acceleration = Vector3.zero;
        }

        static float Value(Dictionary<string, float> d, string name) => d.TryGetValue(name, out var v) ? v : 0;

        public static bool GetKey(KeyCode k) => keys.Contains(k);
        public static bool GetKeyDown(KeyCode k) => keys.Contains(k) && !lastKeys.Contains(k);
        public static bool GetKeyUp(KeyCode k) => !keys.Contains(k) && lastKeys.Contains(k);
        /// <summary>
        /// A name the host never set reads 0 here, so GetButton and the axis calls give false or 0.
        /// Unity throws an ArgumentException for a button or axis that is not set up in its input
        /// settings.
        /// </summary>
        public static bool GetButton(string b) => Value(axes, b) != 0;
        public static bool GetButtonDown(string b) => Value(axes, b) != 0 && Value(lastAxes, b) == 0;
        public static bool GetButtonUp(string b) => Value(axes, b) == 0 && Value(lastAxes, b) != 0;
        /// <summary>
        /// Gives the raw value the host set, the same as GetAxisRaw. Unity's GetAxis smooths
        /// keyboard and joystick input toward the target over several frames, so here values jump
        /// at once.
        /// </summary>
        public static float GetAxis(string a) => Value(axes, a);
        public static float GetAxisRaw(string a) => Value(axes, a);
        public static bool GetMouseButtonDown(int b) => mouse[b] && !lastMouse[b];
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int i) => touches[i];
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        /// <summary>Host: keep the preferences in this file, loading what it holds now.</summary>
        public static void UseFile(string path)
        {
            file = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var p = line.Split('\t');
                if (p.Length != 3) continue;
                values[p[1]] = p[0] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)int.Parse(p[2], CultureInfo.InvariantCulture);
            }
        }

        internal static void Reset() { values.Clear(); file = null; }

        public static IEnumerable<KeyValuePair<string, object>> All => values.OrderBy(v => v.Key, StringComparer.Ordinal);

        public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static float GetFloat(string key) => values.TryGetValue(key, out var v) && v is float f ? f : 0;
        /// <summary>
        /// Each set writes the whole file at once through Save. Unity keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { values[key] = value; Save(); }
        public static void SetFloat(string key, float value) { values[key] = value; Save(); }

        public static void Save()
        {
            if (file == null) return;
            File.WriteAllLines(file, All.Select(v =>
                (v.Value is float ? "f\t" : "i\t") + v.Key + "\t" + Convert.ToString(v.Value, CultureInfo.InvariantCulture)));
        }
    }

    public static class Application
    {
        public static string dataPath = ".";
        public static void LoadLevel(string name) => Engine.RequestLoad(name);
        public static void OpenURL(string url) => Engine.Output("OpenURL " + url);
        public static void Quit() { Engine.Output("Quit"); Engine.QuitRequested = true; }
        /// <summary>
        /// Only prints the path; unlike Unity, no image file is written.
        /// </summary>
        public static void CaptureScreenshot(string path) => Engine.Output("Screenshot " + path);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Output("Log " + message);
    }

    public static class QualitySettings
    {
        internal static int level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    /// <summary>Each scene's own settings: a load starts from these defaults and the scene sets its own.</summary>
    public static class RenderSettings
    {
        public static bool fog;
        public static float fogEndDistance;
        public static Color fogColor, ambientLight;
        internal static void Reset()
        {
            fog = false;
            fogEndDistance = 300;
            fogColor = new Color(0.5f, 0.5f, 0.5f, 1);
            ambientLight = new Color(0.2f, 0.2f, 0.2f, 1);
        }
    }

    public static class Resources
    {
        public static Object Load(string path, Type type) =>
            Engine.resources.TryGetValue(path, out var o) ? (type.IsInstanceOfType(o) ? o : (o as GameObject)?.GetComponent(type)) : null;
        /// <summary>
        /// Both unload calls do nothing in this stub, whereas Unity frees the asset, or the unused
        /// assets, from memory.
        /// </summary>
        public static void UnloadAsset(Object asset) { }
        public static void UnloadUnusedAssets() { }
    }

    public static class Physics
    {
        // No collisions are simulated, so only Unity's check of the layer numbers is left to do.
        public static void IgnoreLayerCollision(int a, int b)
        {
            if (a < 0 || a > 31 || b < 0 || b > 31) throw new ArgumentException("Layer numbers must be between 0 and 31");
        }
    }

    public struct LayerMask
    {
        // The project's layers: Unity's built-in ones and the game's Anchor layer.
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Anchor" };
        public static int NameToLayer(string name) => name == "" ? -1 : Array.IndexOf(names, name);
    }
}
