// Stand-in for the Unity engine, which can't be had here: the scene's objects and behaviours, and
// the engine's part of running frames, with only the members the project's scripts call.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component
    {
        public GameObject gameObject;
    }

    public class GameObject
    {
        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            if (component is MonoBehaviour behaviour)
                Engine.Add(behaviour);
            return component;
        }
    }

    public class RectTransform : Component { }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(routine); }
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug
    {
        public static void Log(object message) { System.Console.WriteLine(message); }
    }

    public static class Random
    {
        static System.Random s_Random = new System.Random();

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) { return s_Random.Next(min, max); }
    }

    public static class Mathf
    {
        public static float Abs(float value) { return System.Math.Abs(value); }
    }

    public static class Application
    {
        /// <summary>Recorded here; the scene is built anew after the frame.</summary>
        public static void LoadLevel(int index) { Engine.s_LevelToLoad = index; }
    }

    /// <summary>
    /// The engine's player loop, driven by the host: each frame sets the input, wakes and starts the
    /// behaviours added since the last frame, runs the host's update, resumes the routines that are
    /// due, calls LateUpdate, then loads the level that was asked for.
    /// </summary>
    public static class Engine
    {
        public const float frameTime = 0.25f;

        internal static int s_LevelToLoad = -1;

        class Routine
        {
            public IEnumerator body;
            public float resumeAt;
            public int frame;
        }

        static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static List<MonoBehaviour> s_Waking = new List<MonoBehaviour>();
        static List<Routine> s_Routines = new List<Routine>();
        static System.Action<int> s_BuildScene;
        static float s_Time;
        static int s_Frame;

        /// <summary>
        /// Loads the project's input settings and builds level 0 with the host's scene builder,
        /// which is called again for every level loaded later.
        /// </summary>
        public static void Start(System.Action<int> buildScene)
        {
            Input.LoadSettings();
            s_BuildScene = buildScene;
            LoadLevel(0);
        }

        public static void Frame(IEnumerable<KeyCode> held, IDictionary<int, float> axes, System.Action update = null)
        {
            s_Frame++;
            s_Time += frameTime;
            Input.SetFrame(held, axes);

            List<MonoBehaviour> waking = new List<MonoBehaviour>(s_Waking);
            s_Waking.Clear();
            foreach (MonoBehaviour behaviour in waking)
                Call(behaviour, "Awake");
            foreach (MonoBehaviour behaviour in waking)
                Call(behaviour, "Start");
            s_Behaviours.AddRange(waking);

            if (update != null)
                update();

            foreach (Routine routine in s_Routines.ToArray())
            {
                if (routine.frame < s_Frame && s_Time >= routine.resumeAt && !Step(routine))
                    s_Routines.Remove(routine);
            }

            foreach (MonoBehaviour behaviour in s_Behaviours)
                Call(behaviour, "LateUpdate");

            if (s_LevelToLoad >= 0)
            {
                int level = s_LevelToLoad;
                s_LevelToLoad = -1;
                LoadLevel(level);
            }
        }

        internal static void Add(MonoBehaviour behaviour) { s_Waking.Add(behaviour); }

        /// <summary>Runs the routine at once up to its first yield.</summary>
        internal static void StartCoroutine(IEnumerator body)
        {
            Routine routine = new Routine { body = body };
            if (Step(routine))
                s_Routines.Add(routine);
        }

        static bool Step(Routine routine)
        {
            if (!routine.body.MoveNext())
                return false;
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.resumeAt = s_Time + (wait != null ? wait.seconds : 0);
            routine.frame = s_Frame;
            return true;
        }

        static void LoadLevel(int level)
        {
            s_Behaviours.Clear();
            s_Waking.Clear();
            s_Routines.Clear();
            s_BuildScene(level);
        }

        /// <summary>The scripts' Awake, Start and LateUpdate are private, so they are found by name.</summary>
        static void Call(MonoBehaviour behaviour, string name)
        {
            MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                method.Invoke(behaviour, null);
        }
    }
}
