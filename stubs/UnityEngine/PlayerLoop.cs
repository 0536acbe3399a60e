// Stand-in for the Unity engine (the host, not rebuilt): the player loop that the host drives, scene loading,
// time, input, saved preferences and the application.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool building;
        internal static int frameCount;
        static Action builder, loaded;

        // Registers the scene's builder, and what the host does once the scene has woken, and loads the scene.
        public static void Load(Action build, Action afterLoad)
        {
            builder = build;
            loaded = afterLoad;
            SceneManagement.SceneManager.LoadScene(0);
        }

        internal static void Reload()
        {
            foreach (GameObject root in objects.Where(o => o.transform.parent == null && o.activeSelf).ToArray())
                root.Deactivate();
            foreach (GameObject old in objects)
            {
                old.destroyed = true;
                old.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            building = true;
            builder();
            building = false;
            foreach (GameObject root in objects.Where(o => o.transform.parent == null && o.activeSelf).ToArray())
                root.Activate();
            loaded();
        }

        // One frame: Start where due, then FixedUpdate, Update, coroutines and LateUpdate.
        public static void Frame(float seconds)
        {
            frameCount++;
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += seconds;
            Input.BeginFrame();
            MonoBehaviour[] live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour behaviour in live.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            // FixedUpdate runs once each frame here, whatever the frame's length; Unity runs it on
            // its own fixed step, so a frame may get none or several.
            foreach (string message in new[] { "FixedUpdate", "Update", null, "LateUpdate" })
            {
                foreach (MonoBehaviour behaviour in live.Where(b => b && b.gameObject.activeInHierarchy))
                {
                    if (message == null)
                        behaviour.RunCoroutines();
                    else
                        behaviour.Send(message);
                }
            }
            Input.EndFrame();
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, Escape }

    public static class Input
    {
        static readonly Queue<Action> pending = new Queue<Action>();
        static bool down, up;
        static KeyCode keyUp;

        public static Vector3 mousePosition { get; private set; }

        // The host's touch and key events; each is seen by one frame, in order.
        public static void Touch(bool pressed, Vector2 at) => pending.Enqueue(() => { mousePosition = at; down = pressed; up = !pressed; });
        public static void ReleaseKey(KeyCode key) => pending.Enqueue(() => keyUp = key);

        public static bool GetMouseButtonDown(int button) => down && button == 0;
        public static bool GetMouseButtonUp(int button) => up && button == 0;
        public static bool GetKeyUp(KeyCode key) => keyUp == key;

        internal static void BeginFrame()
        {
            if (pending.Count > 0)
                pending.Dequeue()();
        }

        internal static void EndFrame()
        {
            down = up = false;
            keyUp = KeyCode.None;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in memory for this run only; Unity saves them, so they last across launches
        /// there.
        /// </summary>
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static event Action quitting;

        public static void OpenURL(string url) => Console.WriteLine("Opening " + url);
        /// <summary>
        /// Here Quit only raises quitting and the program goes on; a Unity player closes.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public static class Canvas
    {
        public static void ForceUpdateCanvases() { }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// The load here is done before LoadScene returns; Unity completes it in the next frame.
    /// </summary>
    public static class SceneManager
    {
        // Destroys the scene's objects and builds scene 0 again; PlayerPrefs stay.
        public static void LoadScene(int sceneBuildIndex) => PlayerLoop.Reload();
    }
}
