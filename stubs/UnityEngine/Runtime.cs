// Stand-in for the Unity engine: time, input, application, settings storage, screen, resources,
// logging and scene loading, written for this project so its scripts build and run without Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        Alpha1 = 49,
        Alpha2 = 50,
        A = 97,
        B = 98,
        D = 100,
        E = 101,
        G = 103,
        P = 112,
        R = 114,
        S = 115,
        W = 119,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325,
    }

    public static class Time
    {
        /// <summary>The host's frame step times timeScale.</summary>
        public static float deltaTime { get; internal set; }
        /// <summary>The host's frame step, whatever timeScale is.</summary>
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    /// <summary>The host sets each frame's keys, mouse buttons (KeyCode.Mouse0 to Mouse2), pointer and axes.</summary>
    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), releaseNext = new HashSet<KeyCode>();
        internal static Dictionary<KeyCode, bool> holds = new Dictionary<KeyCode, bool>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }

        internal static void Reset()
        {
            held.Clear(); down.Clear(); up.Clear(); pressed.Clear(); releaseNext.Clear(); holds.Clear(); axes.Clear();
            mousePosition = Vector3.zero;
        }

        internal static void BeginFrame()
        {
            down.Clear();
            up.Clear();
            foreach (KeyCode k in releaseNext) { held.Remove(k); up.Add(k); }
            releaseNext.Clear();
            foreach (KeyValuePair<KeyCode, bool> h in holds)
            {
                if (h.Value && held.Add(h.Key)) down.Add(h.Key);
                if (!h.Value && held.Remove(h.Key)) up.Add(h.Key);
            }
            holds.Clear();
            foreach (KeyCode k in pressed) { held.Add(k); down.Add(k); releaseNext.Add(k); up.Remove(k); }
            pressed.Clear();
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);
        public static bool anyKeyDown => down.Count > 0;
        /// <summary>
        /// An axis the host did not set reads 0 here; Unity throws for an axis that is not set up
        /// and smooths its axes, which this stub does not.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
    }

    public static class Application
    {
        /// <summary>A folder that the host sets.</summary>
        public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "unity-standin");
        /// <summary>
        /// Always true in this stub; Unity gives false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying => true;

        /// <summary>Ends the host's loop.</summary>
        public static void Quit() => Engine.quit = true;
    }

    /// <summary>Integer settings, kept in a file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        internal static void Reset() => values = null;

        static Dictionary<string, int> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, int>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int eq = line.LastIndexOf('=');
                        if (eq > 0) values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
                    }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;

        public static bool HasKey(string key) => Values.ContainsKey(key);

        /// <summary>
        /// Only integer settings exist in this stub; Unity also stores floats and strings.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            // The whole file is rewritten on every SetInt, whereas Unity keeps changes in memory
            // until PlayerPrefs.Save or quitting.
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1024;
        public static int height { get; private set; } = 576;
        public static bool fullScreen { get; private set; }

        internal static void Reset() => SetResolution(1024, 576, false);

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The new size holds at once here; Unity applies a resolution change only when the
            // current frame ends.
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    /// <summary>
    /// Returns what the host registered under a path. Art that was not registered comes back as a
    /// blank placeholder; an unregistered game object path gives null.
    /// </summary>
    public static class Resources
    {
        static readonly Type[] art = { typeof(Texture2D), typeof(Sprite), typeof(AudioClip), typeof(Material) };

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (Engine.resources.TryGetValue(path, out Object found) && systemTypeInstance.IsInstanceOfType(found)) return found;
            if (!art.Contains(systemTypeInstance)) return null;
            Object blank = (Object)Activator.CreateInstance(systemTypeInstance, true);
            blank.name = path;
            Engine.resources[path] = blank;
            return blank;
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Raised after a scene load has taken effect, so the host can build that scene's objects.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static void Reset() => sceneLoaded = null;

        internal static void RaiseLoaded() => sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;

        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
    }
}
