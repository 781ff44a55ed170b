// Stand-in for the Unity engine's player loop (UnityEngine). Host is the host program's part, the
// only members here that the engine itself does not have: it steps frames, feeds input, marks
// prefabs, reports what the game asked of the host, and resets the scene between runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Seconds of game time a frame lasts at time scale 1; the fixed step is the same.</summary>
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        internal static readonly Dictionary<AudioSource, int> plays = new Dictionary<AudioSource, int>();
        /// <summary>Float seconds such as 0.1f are not exact: times this close count as reached.</summary>
        internal const double Eps = 1e-6;
        internal static int building;
        internal static double now;
        internal static long frame;
        static double fixedTime;
        internal static string pendingScene;
        internal static string activeScene = "";

        /// <summary>Exceptions the game's scripts threw; the engine logs them and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>Raised after a scene load has emptied the scene, with the new scene's name.</summary>
        public static event Action<string> SceneLoaded;
        /// <summary>True once the game called Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }
        public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-stand-in");

        /// <summary>Runs one frame: Start, fixed steps with physics, Update, invokes, coroutines, LateUpdate, then destroys and scene loads.</summary>
        public static void Step()
        {
            frame++;
            Input.BeginFrame();
            double dt = Math.Round((double)FrameTime, 6) * Time.timeScale;
            now += dt;
            Time.deltaTime = (float)dt;
            foreach (MonoBehaviour mb in Scripts().Where(m => !m.started))
            {
                if (!Running(mb)) continue;
                mb.started = true;
                Call(mb, "Start", null);
            }
            if (Time.timeScale > 0f)
            {
                double fixedStep = Math.Round((double)Time.fixedDeltaTime, 6);
                while (fixedTime + fixedStep <= now + Eps)
                {
                    fixedTime += fixedStep;
                    Time.deltaTime = Time.fixedDeltaTime;
                    Each("FixedUpdate");
                    Physics2D.Step(Time.fixedDeltaTime);
                }
                Time.deltaTime = (float)dt;
                RunInvokes();
            }
            Each("Update");
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || !c.owner.go.Live) { coroutines.Remove(c); continue; }
                if (c.Ready) c.Advance();
            }
            coroutines.RemoveAll(c => c.done);
            Each("LateUpdate");
            EndOfFrame();
            Input.EndFrame();
        }

        /// <summary>Builds objects as a scene load does: their scripts wake once all of them are built and set.</summary>
        public static void Load(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            foreach (GameObject g in objects.ToList())
                if (g.transform.parentT == null) Sync(g);
        }

        /// <summary>Steps frames for that much game time at time scale 1.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>The key reads as pressed down in the next frame.</summary>
        public static void Press(KeyCode key) { Input.queued.Add(key); }
        /// <summary>Holds or releases a mouse button from the next frame on.</summary>
        public static void SetMouseButton(int button, bool held) { Input.held[button] = held; }
        public static void SetMousePosition(Vector3 screenPoint) { Input.mousePosition = screenPoint; }

        /// <summary>Makes the object an asset outside the scene: no life cycle, not found, kept over scene loads.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            return go;
        }
        public static int Plays(AudioSource source) { return plays.TryGetValue(source, out int n) ? n : 0; }

        /// <summary>Empties the scene and puts the engine back as it starts.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            plays.Clear();
            Errors.Clear();
            SceneLoaded = null;
            QuitRequested = false;
            building = 0;
            now = fixedTime = 0;
            frame = 0;
            pendingScene = null;
            activeScene = "";
            Time.timeScale = 1f;
            Time.deltaTime = 0f;
            Input.Reset();
            Screen.Reset();
            Cursor.visible = true;
            QualitySettings.level = 0;
            LayerMask.Reset();
            Physics2D.Reset();
        }

        /// <summary>The components of that type on active scene objects, listed now.</summary>
        internal static List<T> Live<T>()
        {
            return objects.Where(g => g.Live).SelectMany(g => g.components.OfType<T>()).ToList();
        }
        static List<MonoBehaviour> Scripts() { return Live<MonoBehaviour>(); }
        static bool Running(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.go.Live; }
        static void Each(string message)
        {
            foreach (MonoBehaviour mb in Scripts())
                if (mb.started && Running(mb)) Call(mb, message, null);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { owner = owner, method = method, at = now + time, repeat = repeat });
        }
        static void RunInvokes()
        {
            foreach (Invocation i in invokes.Where(i => i.at <= now + Eps).OrderBy(i => i.at).ToList())
            {
                if (!invokes.Contains(i)) continue;
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (i.repeat > 0f) i.at += i.repeat;
                else invokes.Remove(i);
                Call(i.owner, i.method, null);
            }
        }
        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines) if (c.owner == (object)mb) c.done = true;
        }

        /// <summary>Awake and OnEnable for scripts that came alive, OnDisable for those that went, through the hierarchy.</summary>
        internal static void Sync(GameObject g)
        {
            if (building > 0 || g.destroyed) return;
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) SyncOne(mb);
            foreach (Transform child in g.transform.children.ToList()) Sync(child.gameObject);
        }
        internal static void SyncOne(MonoBehaviour mb)
        {
            if (building > 0 || mb.destroyed) return;
            if (mb.go.Live && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null);
            }
            bool on = Running(mb);
            if (on && !mb.onEnabled)
            {
                mb.onEnabled = true;
                Call(mb, "OnEnable", null);
            }
            else if (!on && mb.onEnabled)
            {
                mb.onEnabled = false;
                Call(mb, "OnDisable", null);
            }
            if (!mb.go.Live) StopCoroutines(mb);
        }

        /// <summary>Calls a script's method by name, private or public, declared on it or a base class.</summary>
        internal static void Call(MonoBehaviour mb, string name, object arg)
        {
            if (!methods.TryGetValue((mb.GetType(), name), out MethodInfo[] found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract));
                methods[(mb.GetType(), name)] = found = list.ToArray();
            }
            MethodInfo method = found.FirstOrDefault(m => m.GetParameters().Length == (arg == null ? 0 : 1)
                && (arg == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
                ?? found.FirstOrDefault(m => m.GetParameters().Length == 1 && arg == null);
            if (method == null) return;
            object[] args = method.GetParameters().Length == 0 ? null : new[] { arg };
            object result = null;
            if (Guard(mb, () => result = method.Invoke(mb, args)) && result is System.Collections.IEnumerator routine)
                mb.StartCoroutine(routine);
        }

        internal static bool Guard(MonoBehaviour mb, Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Errors.Add(e);
                Debug.LogError(mb.GetType().Name + ": " + e);
                return false;
            }
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            destroyQueue.Add(new KeyValuePair<Object, double>(obj, now + t));
        }

        static void EndOfFrame()
        {
            while (true)
            {
                List<KeyValuePair<Object, double>> due = destroyQueue.Where(d => d.Value <= now + Eps).ToList();
                if (due.Count == 0) break;
                foreach (KeyValuePair<Object, double> d in due)
                {
                    destroyQueue.Remove(d);
                    DestroyNow(d.Key);
                }
            }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                foreach (GameObject g in objects.ToList())
                    if (g.InScene && g.transform.parentT == null && !g.keepOnLoad) DestroyNow(g);
                activeScene = scene;
                SceneLoaded?.Invoke(scene);
            }
        }

        static void DestroyNow(Object obj, bool withObject = false)
        {
            if (obj.destroyed) return;
            if (!withObject && obj is Component part && part.go.components.Any(c => c != part && Requires(c, part)))
            {
                Debug.LogError("Can't remove " + part.GetType().Name + " because another component depends on it");
                return;
            }
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in g.components.ToList()) DestroyNow(c, true);
                g.destroyed = true;
                g.transform.destroyed = true;
                if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
                objects.Remove(g);
                return;
            }
            if (obj is Transform) return;
            if (obj is MonoBehaviour mb)
            {
                if (mb.onEnabled)
                {
                    mb.onEnabled = false;
                    Call(mb, "OnDisable", null);
                }
                if (mb.awoken) Call(mb, "OnDestroy", null);
                StopCoroutines(mb);
                invokes.RemoveAll(i => i.owner == (object)mb);
            }
            obj.destroyed = true;
            if (obj is Component comp) comp.go.components.Remove(comp);
        }

        static bool Requires(Component c, Component part)
        {
            return c.GetType().GetCustomAttributes(typeof(RequireComponent), true).Cast<RequireComponent>()
                .Any(r => r.Types.Any(t => t != null && t.IsInstanceOfType(part)));
        }

        internal sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double at;
            internal float repeat;
        }
    }
}
