// Stand-in for the Unity engine's runtime services: Time, Input, PlayerPrefs (kept in a file), Debug,
// Application, Screen, Resources and scene loading. The host feeds input and steps frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        internal static void Reset() { deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0; frameCount = 0; timeScale = 1f; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            realtimeSinceStartup += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode
    {
        None = 0, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    }

    /// <summary>What the host feeds: one pointer (mouse or the one finger) and keys pressed for one frame.</summary>
    public static class Input
    {
        public static bool multiTouchEnabled = true;
        public static Vector3 mousePosition { get; private set; }
        private static bool _down, _pressedThisFrame, _releasedThisFrame;
        private static Vector3 _lastPosition;
        private static HashSet<KeyCode> _keys = new HashSet<KeyCode>();

        internal static void Reset() { _down = _pressedThisFrame = _releasedThisFrame = false; _keys.Clear(); mousePosition = _lastPosition = Vector3.zero; }

        public static void SetPointer(Vector3 position, bool down)
        {
            if (down && !_down) _pressedThisFrame = true;
            if (!down && _down) _releasedThisFrame = true;
            _down = down;
            mousePosition = position;
        }

        public static void PressKey(KeyCode key) { _keys.Add(key); }

        internal static void EndFrame()
        {
            _pressedThisFrame = _releasedThisFrame = false;
            _keys.Clear();
            _lastPosition = mousePosition;
        }

        public static bool GetKeyDown(KeyCode key) { return _keys.Contains(key); }
        /// <summary>
        /// Only the left button (0) is tracked, so buttons 1 and 2 always read as up, unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && _down; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && _pressedThisFrame; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && _releasedThisFrame; }
        /// <summary>
        /// There is at most one touch, whatever multiTouchEnabled says.
        /// </summary>
        public static int touchCount { get { return _down || _releasedThisFrame ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            if (index != 0 || touchCount == 0) throw new ArgumentException("Index out of bounds.");
            Vector2 delta = mousePosition - _lastPosition;
            TouchPhase phase = _pressedThisFrame ? TouchPhase.Began : _releasedThisFrame ? TouchPhase.Ended : delta.magnitude > 0 ? TouchPhase.Moved : TouchPhase.Stationary;
            return new Touch { position = mousePosition, phase = phase };
        }

        public static float GetAxis(string axisName)
        {
            Vector3 d = mousePosition - _lastPosition;
            // Only Mouse X and Mouse Y respond, as a tenth of the pointer's move since last frame.
            // Every other axis, such as Horizontal, reads 0, where Unity reads its configured
            // inputs.
            return axisName == "Mouse X" ? d.x * 0.1f : axisName == "Mouse Y" ? d.y * 0.1f : 0f;
        }
    }

    /// <summary>Saved values in a plain file, so the next start continues. The file is GAME_PREFS_PATH, else ~/.merge-planes/prefs.txt.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> _values;
        private static bool _dirty;

        public static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_PREFS_PATH");
                return string.IsNullOrEmpty(path) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".merge-planes", "prefs.txt") : path;
            }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (_values != null) return _values;
                _values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) _values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                    }
                return _values;
            }
        }

        private static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
        private static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }

        /// <summary>Forgets what is in memory, so the next read loads the file again (a new start).</summary>
        public static void Reload() { _values = null; _dirty = false; }

        public static void Save()
        {
            if (!_dirty) return;
            _dirty = false;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllLines(FilePath, Values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
        }

        private static void Set(string key, string value) { Values[key] = value; _dirty = true; }
        private static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }
        public static void SetInt(string key, int value) { Set(key, "i" + value); }
        public static void SetFloat(string key, float value) { Set(key, "f" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s" + value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v = Get(key);
            return v != null && v[0] == 'i' ? int.Parse(v.Substring(1)) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string v = Get(key);
            return v != null && v[0] == 'f' ? float.Parse(v.Substring(1), System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string v = Get(key);
            return v != null && v[0] == 's' ? v.Substring(1) : defaultValue;
        }
    }

    public static class Debug
    {
        /// <summary>Where log lines go; the host prints them.</summary>
        public static Action<string> Sink = Console.WriteLine;
        public static void Log(object message) { Sink(Convert.ToString(message)); }
        public static void LogWarning(object message) { Sink("Warning: " + message); }
        public static void LogError(object message) { Sink("Error: " + message); }
        /// <summary>
        /// Draws nothing, while Unity draws the line in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static string version = "1.0.0";

        /// <summary>Ends the loop: the host sends OnApplicationQuit and stops.</summary>
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed sizes, while Unity reports the actual screen or window size.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    /// <summary>Resources folder: the game ships none here, so Load answers null, as for a path that is not there.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return null;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
    }

    public struct LayerMask
    {
        public static Dictionary<string, int> Layers = new Dictionary<string, int> { { "Default", 0 }, { "UI", 5 } };
        /// <summary>
        /// Only Default and UI resolve, so other built-in layers such as Water give -1 here, unlike
        /// Unity.
        /// </summary>
        public static int NameToLayer(string layerName) { int l; return Layers.TryGetValue(layerName, out l) ? l : -1; }
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor;
        public Texture2D background;
    }

    public class Texture2D : Texture { }

    public static class Gizmos
    {
        public static Color color;
    }

    public static class GUI
    {
        /// <summary>
        /// Draws nothing, while Unity draws the label on screen during OnGUI.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Scenes are built by code the host registers under the scene's name.</summary>
    public static class SceneManager
    {
        public static Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        private static AsyncOperation _loading;
        private static string _loadingName;

        internal static void Reset() { _loading = null; _loadingName = null; }

        public static void LoadScene(string sceneName)
        {
            // Old objects are destroyed and the new scene is built at once, while Unity finishes a
            // LoadScene in the next frame.
            foreach (GameObject go in Engine.Objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.persistent) Engine.DestroyNow(go);
            Debug.Log("[Scene] " + sceneName);
            // An unregistered name throws KeyNotFoundException, while Unity logs an error that the
            // scene cannot be loaded.
            Builders[sceneName]();
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            _loading = new AsyncOperation();
            _loadingName = sceneName;
            return _loading;
        }

        /// <summary>A scene built in code loads at once; with activation held, progress stops at 0.9.</summary>
        internal static void Tick()
        {
            if (_loading == null) return;
            _loading.progress = 0.9f;
            if (_loading.progress >= 0.9f && _loading.allowSceneActivation)
            {
                AsyncOperation op = _loading;
                _loading = null;
                LoadScene(_loadingName);
                op.progress = 1f;
                op.isDone = true;
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    /// <summary>Game Center (iOS): the game only opens the namespace.</summary>
    public static class GameCenterPlatform
    {
    }
}
