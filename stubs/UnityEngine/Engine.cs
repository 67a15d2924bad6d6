/*
 * Stand-in for the Unity engine's player loop and its static services: scenes loaded by name,
 * the frame loop (0.02 s a frame), Application, Time, Screen, Resources (the files under
 * src/Resources/, copied to the output folder), PlayerPrefs (in memory) and Debug (standard
 * error). Engine is the host side: what Unity itself would do, driven by the example and tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>Host: registers and loads scenes and steps frames, as the engine would.</summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static string pendingScene;
        static bool building;

        public static int frameCount { get; private set; }
        public static double time => frameCount * (double)FrameTime;
        /// <summary>The scene loaded last.</summary>
        public static string scene { get; private set; }

        /// <summary>Keeps an object out of the scene as a prefab: never updated or found, only copied by Instantiate.</summary>
        public static GameObject Prefab(GameObject gameObject)
        {
            gameObject.prefab = true;
            return gameObject;
        }

        /// <summary>The first enabled component of the type on an active scene object, or null.</summary>
        public static T Find<T>() where T : Component => FindAll<T>().FirstOrDefault();

        /// <summary>Every enabled component of the type on active scene objects, in creation order.</summary>
        public static List<T> FindAll<T>() where T : Component =>
            components.Where(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled) && c.gameObject.activeInHierarchy).Cast<T>().ToList();

        /// <summary>Names a scene: the builder creates its objects when the scene loads.</summary>
        public static void RegisterScene(string name, Action build) => builders[name] = build;

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
                Frame();
        }

        /// <summary>Steps frames until the condition holds; false if it still fails after maxFrames.</summary>
        public static bool RunUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done())
                    return true;
                Frame();
            }
            return done();
        }

        /// <summary>Destroys everything and sets time, input, random numbers and physics back to the start.</summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in objects.ToArray())
                gameObject.DestroyTree();
            loads.Clear();
            pendingScene = scene = null;
            frameCount = 0;
            Input.Reset();
            Random.Reseed();
            Physics2D.Reset();
            Application.platform = RuntimePlatform.Android;
        }

        static void Frame()
        {
            LoadPendingScene();
            RunStarts();
            foreach (MonoBehaviour behaviour in Live())
                Send(behaviour, "FixedUpdate");
            Physics2D.Simulate();
            RunStarts();
            foreach (MonoBehaviour behaviour in Live())
                Send(behaviour, "Update");
            foreach (MonoBehaviour behaviour in Live())
                if (behaviour.isActiveAndEnabled)
                    behaviour.RunDue();
            foreach (MonoBehaviour behaviour in Live())
                Send(behaviour, "LateUpdate");
            Input.EndFrame();
            frameCount++;
        }

        static void RunStarts()
        {
            bool started;
            do
            {
                started = false;
                foreach (MonoBehaviour behaviour in Live())
                {
                    if (behaviour.started || !behaviour.isActiveAndEnabled)
                        continue;
                    behaviour.started = started = true;
                    Call(behaviour, "Start");
                }
            } while (started);
        }

        static List<MonoBehaviour> Live() => FindAll<MonoBehaviour>();

        static void Send(MonoBehaviour behaviour, string method)
        {
            if (behaviour.isActiveAndEnabled)
                Call(behaviour, method);
        }

        internal static void Created(GameObject gameObject) => objects.Add(gameObject);
        internal static void Created(Component component) => components.Add(component);

        internal static void Removed(GameObject gameObject)
        {
            objects.Remove(gameObject);
            components.RemoveAll(c => ReferenceEquals(c.gameObject, gameObject));
        }

        /// <summary>Wakes the behaviours of an object that has become active: Awake once, then OnEnable.</summary>
        internal static void Activated(GameObject gameObject)
        {
            if (building)
                return;
            foreach (MonoBehaviour behaviour in gameObject.GetComponentsInTree<MonoBehaviour>(false))
                Enable(behaviour);
        }

        internal static void Enable(MonoBehaviour behaviour)
        {
            if (building || !behaviour.gameObject.activeInHierarchy)
                return;
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            Send(behaviour, "OnEnable");
        }

        /// <summary>Calls a behaviour's method by name, private ones too, as Unity sends its messages.</summary>
        internal static object Call(object target, string method, params object[] args)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
                methods[(type, method)] = found;
            }
            try
            {
                return found?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static void Load(string name) => pendingScene = name;

        internal static AsyncOperation LoadAsync(string name)
        {
            var operation = new AsyncOperation(name);
            loads.Add(operation);
            return operation;
        }

        static void LoadPendingScene()
        {
            AsyncOperation activated = loads.FirstOrDefault(o => o.allowSceneActivation);
            string name = pendingScene ?? activated?.scene;
            if (name == null)
                return;
            pendingScene = null;
            loads.Clear();
            if (activated != null)
                activated.isDone = true;
            foreach (GameObject gameObject in objects.ToArray())
                if (gameObject.transform.parent is null && !gameObject.keptOnLoad)
                    gameObject.DestroyTree();
            building = true;
            try
            {
                builders[name]();
            }
            finally
            {
                building = false;
            }
            scene = name;
            foreach (Component component in components.ToArray())
                if (component is MonoBehaviour behaviour && !behaviour.awoken)
                    Enable(behaviour);
        }
    }

    public enum RuntimePlatform { OSXPlayer, WindowsEditor, IPhonePlayer, Android }

    public static class Application
    {
        /// <summary>Android unless the host sets another: the game's target.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static string identifier => "com.example.brickbreaker";
        public static string productName => "Brick Breaker";
        public static string dataPath => AppContext.BaseDirectory;

        /// <summary>Loads the scene at the next frame.</summary>
        public static void LoadLevel(string name) => Engine.Load(name);

        public static AsyncOperation LoadLevelAsync(string name) => Engine.LoadAsync(name);

        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class Time
    {
        public static float deltaTime => Engine.FrameTime;
    }

    public struct Resolution
    {
        public int width, height;
    }

    /// <summary>A portrait phone screen.</summary>
    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
        public static Resolution currentResolution => new Resolution { width = width, height = height };
    }

    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>Reads the files under src/Resources/, which the build copies to Resources/ in the output.</summary>
    public static class Resources
    {
        static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path)
        {
            string file = Path.Combine(Folder, path + ".txt");
            return File.Exists(file) ? Read(file) : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(Folder, path);
            if (!Directory.Exists(folder))
                return new T[0];
            return Directory.GetFiles(folder, "*.txt").OrderBy(f => f).Select(Read).OfType<T>().ToArray();
        }

        static TextAsset Read(string file) => new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) };
    }

    /// <summary>Saved settings, kept in memory.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static float GetFloat(string key) => values.TryGetValue(key, out object v) && v is float f ? f : 0;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetString(string key, string value) => values[key] = value;

        /// <summary>Host: forgets every saved value.</summary>
        public static void DeleteAll() => values.Clear();
    }

    /// <summary>The device log: one line a message on standard error.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message ?? "Null");
    }
}
