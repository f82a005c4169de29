// Stands in for Unity's engine: the frame loop that the host calls, scenes, time, input and the small static services.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // Runs the frames: Start, FixedUpdate, Update, the coroutines that are due, LateUpdate, then destroys and a scene load
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double resumeAt;
        }

        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> toDestroy = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static double now;

        public static void Frame()
        {
            // Time always advances by exactly 0.02 seconds and FixedUpdate runs once per frame,
            // unlike Unity, which uses the measured frame time and runs FixedUpdate zero or more
            // times per frame.
            now += FrameTime;
            Time.time = (float)now;
            Time.deltaTime = FrameTime;
            // Only Start, FixedUpdate, Update and LateUpdate are sent; Awake, OnEnable and the
            // other messages are never called, unlike Unity.
            while (Call("Start", true)) { }
            Call("FixedUpdate", false);
            Call("Update", false);
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.owner.IsGone || !routine.owner.gameObject.activeInHierarchy) routines.Remove(routine);
                else if (now + 1e-6 >= routine.resumeAt && !Advance(routine)) routines.Remove(routine);
            }
            Call("LateUpdate", false);
            foreach (GameObject gameObject in toDestroy)
            {
                gameObject.transform.SetParent(null, false);
                Remove(gameObject);
            }
            toDestroy.Clear();
            if (SceneManager.pending >= 0) LoadPendingScene();
            Input.EndFrame();
        }

        // Calls a message on every enabled behaviour of an active object; Start only once, and the rest only after it
        static bool Call(string message, bool starting)
        {
            bool called = false;
            foreach (GameObject gameObject in objects.ToArray())
            {
                for (int i = 0; i < gameObject.components.Count; i++)
                {
                    Component component = gameObject.components[i];
                    if (!(component is MonoBehaviour behaviour) || !behaviour.enabled || gameObject.destroyed || !gameObject.activeInHierarchy || behaviour.started == starting) continue;
                    behaviour.started = true;
                    Type type = behaviour.GetType();
                    if (!methods.TryGetValue((type, message), out MethodInfo method))
                    {
                        methods[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                    }
                    if (method is null) continue;
                    method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
                    called = true;
                }
            }
            return called;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            if (Advance(routine)) routines.Add(routine);
        }

        static bool Advance(Routine routine)
        {
            if (!routine.steps.MoveNext()) return false;
            routine.resumeAt = now + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
            return true;
        }

        static void Remove(GameObject gameObject)
        {
            gameObject.destroyed = true;
            objects.Remove(gameObject);
            foreach (Transform child in gameObject.transform) Remove(child.gameObject);
        }

        static void LoadPendingScene()
        {
            foreach (GameObject gameObject in objects) gameObject.destroyed = true;
            objects.Clear();
            routines.Clear();
            SceneManager.active = SceneManager.pending;
            SceneManager.pending = -1;
            SceneManager.buildList[SceneManager.active].build();
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    // Set by the host before a frame: a button's "down", the wheel and the keys last one frame, a held button until released
    public static class Input
    {
        public static Vector3 mousePosition;
        static readonly HashSet<int> down = new HashSet<int>();
        static readonly HashSet<int> held = new HashSet<int>();
        static readonly HashSet<string> keys = new HashSet<string>();
        static float wheel;

        public static bool GetMouseButtonDown(int button) => down.Contains(button);

        public static bool GetMouseButton(int button) => down.Contains(button) || held.Contains(button);

        /// <summary>
        /// Every axis other than the scroll wheel gives 0, whereas Unity reads the input mapped to
        /// the axis and throws for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? wheel : 0;

        public static bool GetKey(string name) => keys.Contains(name);

        public static void Click(int button) => down.Add(button);

        public static void Hold(int button)
        {
            down.Add(button);
            held.Add(button);
        }

        public static void Release(int button) => held.Remove(button);

        public static void Scroll(float delta) => wheel = delta;

        public static void Press(string name) => keys.Add(name);

        internal static void EndFrame()
        {
            down.Clear();
            keys.Clear();
            wheel = 0;
        }
    }

    public static class Application
    {
        public static bool hasQuit { get; set; }

        public static void Quit() => hasQuit = true;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for the process, unlike Unity, which saves them between runs.
        /// </summary>
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value) => values[key] = value;
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        public static int Range(int min, int max) => generator.Next(min, max);
    }
}

namespace UnityEngine.SceneManagement
{
    public readonly record struct Scene(string name, int buildIndex);

    // A load takes effect at the end of the frame: the loaded scene's objects are destroyed and the host's builder makes the new ones
    public static class SceneManager
    {
        public static (string name, Action build)[] buildList;
        internal static int pending = -1;
        internal static int active = -1;

        /// <summary>
        /// An unknown name gives -1, so nothing loads and nothing is reported, whereas Unity logs
        /// an error.
        /// </summary>
        public static void LoadScene(string sceneName) => pending = Array.FindIndex(buildList, scene => scene.name == sceneName);

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        public static Scene GetActiveScene() => new Scene(buildList[active].name, active);
    }
}
