/*
 * Stands in for Unity's player loop, time, input, scene loading and log, and gives the host (the
 * console player, or a test) what Unity's editor and device would: scene builders by name, frames
 * on demand, queued touches and keys, and a reset. Time is simulated; nothing waits for real.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static bool building;
        internal static string sceneName = "", pendingScene;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static List<Touch> touches = new List<Touch>();
        static List<KeyCode> keys = new List<KeyCode>();

        public static IReadOnlyList<GameObject> Objects => objects;

        public static void Register(string name, Action build) => scenes[name] = build;

        internal static bool Knows(string name) => scenes.ContainsKey(name);

        /// <summary>Forgets every object, input and time, as a fresh start of the app; registered scenes stay.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
            {
                Kill(g);
            }
            doomed.Clear();
            routines.Clear();
            touches.Clear();
            keys.Clear();
            sceneName = "";
            pendingScene = null;
            Time.time = Time.deltaTime = Time.timeSinceLevelLoad = 0;
            Time.frameCount = 0;
            Application.targetFrameRate = -1;
            Random.InitState(0);
            Input.touches = new Touch[0];
            Input.keys = new List<KeyCode>();
            GUI.drawn.Clear();
            PlayerPrefs.values = null;
            Advertisements.Advertisement.testResult = null;
        }

        /// <summary>Loads a scene at once, as the app's first scene is.</summary>
        public static void Load(string name)
        {
            SceneManager.LoadScene(name);
            LoadPending();
        }

        public static void Touch(Vector2 position) => touches.Add(new Touch { position = position, phase = TouchPhase.Began });

        public static void Key(KeyCode key) => keys.Add(key);

        /// <summary>Runs frames for the given game time.</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds - 0.0001f;
            while (Time.time < end)
            {
                Step();
            }
        }

        /// <summary>One frame in Unity's order: time, input, triggers, Start, Update, coroutines, OnGUI, then destroys and a scene load.</summary>
        public static void Step()
        {
            // Unlike Unity, which measures each frame's real duration, every frame here lasts
            // exactly 1/targetFrameRate seconds, or 1/60 when no rate is set.
            Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            Time.frameCount++;
            Input.touches = touches.ToArray();
            Input.keys = keys;
            touches = new List<Touch>();
            keys = new List<KeyCode>();

            Physics2D.Step();
            List<MonoBehaviour> behaviours = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started && Running(b)))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b.started && Running(b)))
            {
                Send(b, "Update");
            }
            foreach (Coroutine r in routines.ToArray())
            {
                if (routines.Contains(r) && r.frame < Time.frameCount && Time.time >= r.until)
                {
                    Advance(r);
                }
            }
            GUI.drawn.Clear();
            // OnGUI is sent once a frame here, whereas Unity may call it several times a frame,
            // once per GUI event.
            foreach (MonoBehaviour b in behaviours.Where(Running))
            {
                Send(b, "OnGUI");
            }

            foreach (Object o in doomed.ToArray())
            {
                if (o is GameObject g)
                {
                    Kill(g);
                }
            }
            doomed.Clear();
            LoadPending();
        }

        static bool Running(MonoBehaviour b) => b && b.awoken && b.enabled && b.gameObject.activeInHierarchy;

        static void LoadPending()
        {
            if (pendingScene == null)
            {
                return;
            }
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject g in objects.ToArray())
            {
                if (g && !Root(g).kept)
                {
                    Kill(g);
                }
            }
            sceneName = name;
            Time.timeSinceLevelLoad = 0;
            int first = objects.Count;
            building = true;
            scenes[name]();
            building = false;
            Console.WriteLine("scene " + name);
            foreach (GameObject g in objects.Skip(first).Where(g => g.transform.parent == null && g.activeSelf).ToArray())
            {
                Live(g, true);
            }
        }

        static GameObject Root(GameObject g) => g.transform.parent ? Root(g.transform.parent.gameObject) : g;

        static void Kill(GameObject g)
        {
            foreach (Transform child in g.transform.children.ToArray())
            {
                Kill(child.gameObject);
            }
            g.transform.parent = null;
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            objects.Remove(g);
            // Unlike Unity, a destroyed object gets no OnDisable or OnDestroy here; its components
            // are only flagged and its coroutines dropped.
            routines.RemoveAll(r => ReferenceEquals(r.owner.gameObject, g));
        }

        internal static void Live(GameObject g, bool live)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (live)
                {
                    Wake(c);
                }
                else
                {
                    c.Live(false);
                }
            }
            foreach (Transform child in g.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Live(child.gameObject, live);
                }
            }
        }

        internal static void Wake(Component c)
        {
            if (!c.awoken)
            {
                Send(c, "Awake");
                c.awoken = true;
            }
            if (c is Behaviour b && b.enabled)
            {
                Send(c, "OnEnable");
            }
            c.Live(true);
        }

        internal static void Send(Component c, string message, params object[] args)
        {
            Type type = c.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                messages[(type, message)] = method = type.GetMethod(message, Members);
            }
            try
            {
                method?.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                // An exception ends only this call, as Unity logs it and goes on with the frame.
                Debug.LogError(e.InnerException);
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine r = new Coroutine { owner = owner, routine = routine };
            routines.Add(r);
            Advance(r);
            return r;
        }

        static void Advance(Coroutine r)
        {
            if (!r.routine.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.frame = Time.frameCount;
            // Only WaitForSeconds delays a coroutine here; any other yielded value, a nested
            // coroutine included, resumes it on the next frame, whereas Unity waits for a yielded
            // coroutine to finish.
            r.until = r.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        internal static GameObject Clone(GameObject original)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Copy(original, map);
            copy.name = original.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>())
            {
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(Members | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out object own))
                        {
                            f.SetValue(c, own);
                        }
                    }
                }
            }
            if (!building && copy.activeSelf)
            {
                Live(copy, true);
            }
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(original.name, original.transform.GetType()) { tag = original.tag, active = original.active };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.position = original.transform.position;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components.Where(c => c != original.transform))
            {
                Component own = c.Copy();
                own.gameObject = copy;
                copy.components.Add(own);
                map[c] = own;
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, map).transform.parent = copy.transform;
            }
            return copy;
        }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// Only Escape exists here; Unity's KeyCode names every key.
    /// </summary>
    public enum KeyCode { Escape }

    /// <summary>
    /// Only Began exists here: each queued touch is seen for a single frame, without the Moved,
    /// Stationary or Ended phases Unity reports.
    /// </summary>
    public enum TouchPhase { Began }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static List<KeyCode> keys = new List<KeyCode>();

        public static Touch[] touches { get; internal set; } = new Touch[0];

        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index) => touches[index];

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine("error: " + message);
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
        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        /// <summary>Loads at the end of the frame; every scene here is loaded whole, as Single does.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (Engine.Knows(sceneName))
            {
                Engine.pendingScene = sceneName;
            }
            else
            {
                Debug.LogError("Scene '" + sceneName + "' is not in the build");
            }
        }
    }
}
