// Stand-in for the Unity engine (not Unity's code): the frame loop, coroutines, time, input,
// screen, saves and scenes. Engine is the host's side: it registers what builds each scene, runs
// the frames and reports on standard output what a player would see or hear.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Runs frames in Unity's order and keeps every object, script and coroutine in static lists.
    /// It loads scenes from build actions the host registers and reports what happens to a log and
    /// to standard output.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1.0f / 60.0f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pendingScene;
        internal static int building;
        internal static int frame;
        public static readonly List<string> Log = new List<string>();

        public static void Register(string scene, Action build)
        {
            scenes[scene] = build;
        }

        // Clears everything, then loads the first scene.
        public static void Start(string scene)
        {
            foreach (GameObject g in objects.ToArray())
                Destroy(g);
            coroutines.Clear();
            Log.Clear();
            Time.time = Time.fixedTime = 0.0f;
            Time.timeScale = 1.0f;
            Input.Set(Vector3.zero, false);
            Input.EndFrame();
            Load(scene);
        }

        public static void Report(string line)
        {
            line = line.Replace("\n", "\\n");
            Log.Add(line);
            Console.WriteLine(line);
        }

        public static void Fail(Exception e)
        {
            Report("[exception] " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
                Frame();
        }

        // One frame in Unity's order: Start for new scripts, the fixed steps (50 a second of scaled
        // time, physics with them), Update, coroutines, LateUpdate, then a requested scene load.
        public static void Frame()
        {
            frame++;
            Call("Start", false);
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Call("FixedUpdate", true);
                foreach (GameObject g in objects.ToArray())
                    if (g.activeInHierarchy)
                        g.GetComponent<Rigidbody>()?.Step(Time.fixedDeltaTime);
            }
            Call("Update", true);
            // Newest first, so a finished nested coroutine lets its caller go on in the same frame.
            foreach (Coroutine c in coroutines.ToArray().Reverse())
                if (!c.done && c.Ready)
                    c.Step();
            coroutines.RemoveAll(c => c.done);
            Call("LateUpdate", true);
            Input.EndFrame();
            if (pendingScene != null)
                Load(pendingScene);
        }

        static void Call(string message, bool startedOnly)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.IsDead || !b.enabled || !b.gameObject.activeInHierarchy || b.started != startedOnly)
                    continue;
                b.started = true;
                b.Send(message);
            }
        }

        // The live scripts, for the host's clicks and the app's pause.
        public static MonoBehaviour[] Scripts()
        {
            return behaviours.FindAll(b => !b.IsDead && b.gameObject.activeInHierarchy).ToArray();
        }

        // A live object by name, an active one first.
        public static GameObject Find(string name)
        {
            return objects.Find(g => g.name == name && g.activeInHierarchy) ?? objects.Find(g => g.name == name);
        }

        // The touch: pressed or not at a screen point, read by the next frame.
        public static void Pointer(float x, float y, bool pressed)
        {
            Input.Set(new Vector3(x, y, 0.0f), pressed);
        }

        internal static void Load(string scene)
        {
            pendingScene = null;
            foreach (GameObject g in objects.ToArray())
                if (!Root(g).kept)
                    Destroy(g);
            Action build;
            if (!scenes.TryGetValue(scene, out build))
            {
                Debug.LogError("Scene '" + scene + "' is not registered");
                return;
            }
            Report("[scene] " + scene);
            int first = objects.Count;
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            foreach (GameObject g in objects.GetRange(first, objects.Count - first))
                if (g.transform.parent is null)
                    Enable(g);
        }

        internal static GameObject Root(GameObject g)
        {
            return g.transform.parent is null ? g : Root(g.transform.parent.gameObject);
        }

        internal static void Created(GameObject g)
        {
            objects.Add(g);
        }

        internal static void Added(Component c)
        {
            if (!(c is MonoBehaviour b))
                return;
            behaviours.Add(b);
            if (building == 0 && b.gameObject.activeInHierarchy)
                Wake(b);
        }

        // Awake once, when the object is first active, then OnEnable.
        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                b.Send("Awake");
            }
            if (b.enabled && !b.IsDead)
                b.Send("OnEnable");
        }

        internal static void Enable(GameObject g)
        {
            if (building > 0 || !g.activeInHierarchy)
                return;
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour b)
                    Wake(b);
            foreach (Transform child in g.transform.children.ToArray())
                Enable(child.gameObject);
        }

        internal static void Destroy(Object obj)
        {
            if (obj is GameObject g)
            {
                Kill(g);
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            behaviours.RemoveAll(b => b.IsDead);
            StopInactiveCoroutines();
        }

        // Marks the object and its children destroyed; Destroy clears their scripts once after.
        static void Kill(GameObject g)
        {
            foreach (Transform child in g.transform.children.ToArray())
                Kill(child.gameObject);
            g.destroyed = true;
            g.transform.parent?.children.Remove(g.transform);
            objects.Remove(g);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because '" + owner.name + "' is inactive");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        // Coroutines stop when their object is deactivated or destroyed.
        internal static void StopInactiveCoroutines()
        {
            foreach (Coroutine c in coroutines)
                if (c.owner.IsDead || !c.owner.gameObject.activeInHierarchy)
                    c.done = true;
        }

        internal static void RequestScene(string scene)
        {
            pendingScene = scene;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;
        object waitingOn;
        int since;
        float wake;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready
        {
            get
            {
                if (waitingOn is Coroutine nested)
                    return nested.done;
                // Any yielded value other than a WaitForSeconds or a Coroutine, such as Unity's
                // WaitForFixedUpdate, resumes on the next frame here.
                return Engine.frame > since && Time.time >= wake;
            }
        }

        internal void Step()
        {
            try
            {
                if (!routine.MoveNext())
                {
                    done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                done = true;
                Engine.Fail(e);
                return;
            }
            waitingOn = routine.Current;
            since = Engine.frame;
            wake = waitingOn is WaitForSeconds w ? Time.time + w.seconds : 0.0f;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float timeScale = 1.0f;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float fixedTime { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 and read-only, while Unity lets scripts set it.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
    }

    public static class Input
    {
        static bool held, down, up;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Only button 0 is ever reported as pressed, while Unity also tracks buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && up;
        }

        internal static void Set(Vector3 position, bool pressed)
        {
            mousePosition = position;
            down |= pressed && !held;
            up |= !pressed && held;
            held = pressed;
        }

        internal static void EndFrame()
        {
            down = up = false;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Plain fields the host can set, while Unity's Screen size is read-only to scripts.
        /// </summary>
        public static int width = 800;
        public static int height = 480;
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "vball");

        // A folder that exists; the host may point it elsewhere.
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            // Unity's property has no setter.
            set { dataPath = value; }
        }

        public static void OpenURL(string url)
        {
            Engine.Report("[url] " + url);
        }
    }

    // Kept in a file under persistentDataPath, one "key=value" a line.
    public static class PlayerPrefs
    {
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

        static Dictionary<string, int> Read()
        {
            Dictionary<string, int> prefs = new Dictionary<string, int>();
            if (File.Exists(FilePath))
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    int split = line.LastIndexOf('=');
                    prefs[line.Substring(0, split)] = int.Parse(line.Substring(split + 1));
                }
            return prefs;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Read().TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Each call rereads the file, and SetInt rewrites it at once, while Unity holds prefs in
        /// memory and writes them on Save or quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Report("[log] " + message);
        }

        public static void LogError(object message)
        {
            Engine.Report("[error] " + message);
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // The int form excludes max; the float form includes it.
        public static int Range(int min, int max)
        {
            return max > min ? generator.Next(min, max) : min;
        }

        public static float Range(float min, float max)
        {
            // NextDouble stays below 1, so max itself is never returned, unlike Unity's inclusive
            // float Range.
            return min + (float)generator.NextDouble() * (max - min);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene is built at the end of this frame, from what the host registered for its name.
        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(sceneName);
        }
    }
}
