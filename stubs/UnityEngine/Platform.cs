// Stand-in for the Unity engine's platform services (UnityEngine, UnityEngine.SceneManagement):
// time, input, screen, cursor, quality, application, logging, gizmos, layers and scene loading.
// Their state is set by the game or by Host; nothing here reaches a real device.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)Host.now; } }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = Host.FrameTime;
        /// <summary>0 stops time, invokes and physics; Update still runs.</summary>
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    public static class Input
    {
        internal static readonly bool[] held = new bool[3];
        static readonly bool[] wasHeld = new bool[3];
        static readonly bool[] down = new bool[3];
        static readonly bool[] up = new bool[3];
        internal static readonly HashSet<KeyCode> queued = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only buttons 0 to 2 are tracked, so a higher button number throws here, while Unity
        /// accepts further buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return held[button]; }
        public static bool GetMouseButtonDown(int button) { return down[button]; }
        public static bool GetMouseButtonUp(int button) { return up[button]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        internal static void BeginFrame()
        {
            for (int i = 0; i < held.Length; i++)
            {
                down[i] = held[i] && !wasHeld[i];
                up[i] = !held[i] && wasHeld[i];
                wasHeld[i] = held[i];
            }
            keysDown.Clear();
            keysDown.UnionWith(queued);
            queued.Clear();
        }
        internal static void EndFrame()
        {
            keysDown.Clear();
            Array.Clear(down, 0, down.Length);
            Array.Clear(up, 0, up.Length);
        }
        internal static void Reset()
        {
            EndFrame();
            Array.Clear(held, 0, held.Length);
            Array.Clear(wasHeld, 0, wasHeld.Length);
            queued.Clear();
            mousePosition = Vector3.zero;
        }
    }

    [Serializable]
    public struct Resolution
    {
        public int width;
        public int height;
        public override string ToString() { return width + " x " + height; }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed modes, where Unity reports the modes the real display supports.
        /// </summary>
        static readonly Resolution[] modes =
        {
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1366, height = 768 },
            new Resolution { width = 1600, height = 900 },
            new Resolution { width = 1920, height = 1080 },
        };
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; set; }
        /// <summary>The display's own mode, which windowed play does not change.</summary>
        public static Resolution currentResolution { get { return modes[modes.Length - 1]; } }
        public static Resolution[] resolutions { get { return (Resolution[])modes.Clone(); } }
        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
            fullScreen = fullscreen;
        }
        internal static void Reset() { SetResolution(1920, 1080, true); }
        static Screen() { Reset(); }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class QualitySettings
    {
        internal static int level;
        public static void SetQualityLevel(int index) { level = index; }
        /// <summary>
        /// applyExpensiveChanges is ignored and the level is only stored, while Unity uses the flag
        /// to decide whether costly settings change at once.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    public static class Application
    {
        /// <summary>
        /// This only sets a flag for Host, whereas Unity shuts the player down.
        /// </summary>
        public static void Quit() { Host.QuitRequested = true; }
        public static string persistentDataPath { get { return Host.PersistentDataPath; } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return System.IO.Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    /// <summary>Editor drawing; there is no editor here, so nothing is drawn.</summary>
    public static class Gizmos
    {
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
        static readonly Dictionary<string, int> builtIn = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
        };

        /// <summary>The engine's built-in layers keep their numbers; other names are numbered from 8 as first asked for.</summary>
        public static int NameToLayer(string layerName)
        {
            if (builtIn.TryGetValue(layerName, out int n)) return n;
            // An unknown name gets the next free number from 8 here, so numbers depend on the
            // order of first request. Unity instead returns -1 for a name not defined in its layer
            // settings.
            if (!layers.TryGetValue(layerName, out n)) layers[layerName] = n = 8 + layers.Count;
            return n;
        }
        internal static void Reset() { layers.Clear(); }
    }

    public class AsyncOperation : YieldInstruction { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>At the end of the frame every scene object is destroyed and the named scene becomes active.</summary>
        public static void LoadScene(string sceneName) { Host.pendingScene = sceneName; }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Host.pendingScene = sceneName;
            return new AsyncOperation();
        }
        public static Scene GetActiveScene() { return new Scene { name = Host.activeScene }; }
    }
}
