// Stand-in for the Unity engine's services: Debug (to the console), Application (platform
// WindowsEditor, data paths given by the host, level loading through the host's scene table),
// Resources (TextAssets from the root Resources/ folder, blank placeholders for other assets),
// plain values for Screen, Input (its location from the host) and SystemInfo, Physics (rays
// against box colliders) and Camera (one screen pixel a world unit across the view, looking along
// forward).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Where the log goes; the host may point it elsewhere (standard error by default).</summary>
        public static TextWriter Output = Console.Error;

        static void Write(string level, object message)
        {
            TextWriter w = Output;
            if (w == null) return;
            lock (w) w.WriteLine(level + (message == null ? "Null" : message.ToString()));
        }

        public static void Log(object message) { Write("", message); }
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogError(object message, Object context) { Write("Error: ", message); }
        public static void LogException(Exception ex) { Write("Exception: ", ex); }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4,
        WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string s_dataPath;

        /// <summary>The folder that stands for the device's storage (default: data/ under the working directory).</summary>
        public static string DataFolder
        {
            get
            {
                if (s_dataPath == null) DataFolder = Path.Combine(Directory.GetCurrentDirectory(), "data");
                return s_dataPath;
            }
            set
            {
                s_dataPath = Path.GetFullPath(value).TrimEnd('/', '\\');
                Directory.CreateDirectory(s_dataPath);
            }
        }

        /// <summary>
        /// Fixed at WindowsEditor in this stub whatever the host runs on. Unity reports the real
        /// platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }
        public static bool isPlaying { get { return true; } }
        public static string persistentDataPath { get { return DataFolder; } }
        /// <summary>
        /// Both paths give the same folder here. In Unity, dataPath and persistentDataPath are
        /// different folders.
        /// </summary>
        public static string dataPath { get { return DataFolder; } }
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate = -1;

        /// <summary>Set by Quit; the host ends its loop.</summary>
        public static bool QuitRequested { get; internal set; }

        public static void LoadLevel(string name) { EngineHost.RequestScene(name, null); }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            EngineHost.RequestScene(name, op);
            return op;
        }

        public static void Quit() { QuitRequested = true; }
    }

    public static class Resources
    {
        static string s_root;
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        /// <summary>The root Resources/ folder (default: found upward from the program and the working directory).</summary>
        public static string Root
        {
            get
            {
                if (s_root == null) s_root = FindRoot(AppContext.BaseDirectory) ?? FindRoot(Directory.GetCurrentDirectory());
                return s_root;
            }
            set { s_root = value; s_cache.Clear(); }
        }

        static string FindRoot(string from)
        {
            for (DirectoryInfo d = new DirectoryInfo(from); d != null; d = d.Parent)
            {
                string r = Path.Combine(d.FullName, "Resources");
                if (Directory.Exists(r) && Directory.Exists(Path.Combine(d.FullName, "stubs"))) return r;
            }
            return null;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type type)
        {
            string key = path + "|" + type.Name;
            Object cached;
            if (s_cache.TryGetValue(key, out cached) && !Object.IsNull(cached)) return cached;
            Object asset = LoadAsset(path, type);
            if (asset != null) s_cache[key] = asset;
            return asset;
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        static Object LoadAsset(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                foreach (string ext in new[] { ".txt", ".json", ".bytes" })
                {
                    string file = Root == null ? null : Path.Combine(Root, path + ext);
                    if (file != null && File.Exists(file)) return new TextAsset(name, File.ReadAllBytes(file));
                }
                if (type == typeof(TextAsset)) return null;
            }
            // Art, audio and prefabs are not written: a blank placeholder stands for them.
            if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D { name = name };
            if (type == typeof(AudioClip)) return new AudioClip { name = name };
            if (type == typeof(Material)) return new Material { name = name };
            if (typeof(Component).IsAssignableFrom(type)) return Prefab(path, name).GetComponent(type);
            if (type == typeof(Object) || type == typeof(GameObject)) return Prefab(path, name);
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
            {
                Object o = (Object)Activator.CreateInstance(type);
                o.name = name;
                return o;
            }
            return null;
        }

        /// <summary>The prefab's data when a view ships as data (Prefabs.cs), else a blank placeholder.</summary>
        static GameObject Prefab(string path, string name)
        {
            string file = Root == null ? null : Path.Combine(Root, path + ".prefab");
            return file != null && File.Exists(file) ? Prefabs.Load(file, name) : Placeholder(name);
        }

        internal static GameObject Placeholder(string name)
        {
            GameObject prefab = new GameObject(name, true);
            prefab.m_placeholder = true;
            return prefab;
        }

        /// <summary>
        /// Finishes at once here. In Unity the unload runs asynchronously.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { AsyncOperation op = new AsyncOperation(); op.Finish(); return op; }
    }

    public static class Screen
    {
        public static int width = 960;
        public static int height = 640;
        public static bool fullScreen;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "device-" + Environment.MachineName; } }
        public static string graphicsDeviceName { get { return "stand-in"; } }
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Home = 278 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
        public int tapCount;
    }

    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

    public struct LocationInfo
    {
        public float latitude, longitude, altitude, horizontalAccuracy, verticalAccuracy;
        public double timestamp;
    }

    /// <summary>The device's location service: off, or on at the position the host sets.</summary>
    public class LocationService
    {
        /// <summary>The position the device reports (a setting of the host); null: the service is off.</summary>
        public static LocationInfo? Position;
        LocationServiceStatus m_status = LocationServiceStatus.Stopped;
        public bool isEnabledByUser { get { return Position != null; } }
        public LocationServiceStatus status { get { return m_status; } }
        public LocationInfo lastData { get { return m_status == LocationServiceStatus.Running ? Position.Value : new LocationInfo(); } }
        /// <summary>
        /// Goes straight to Running or Failed. Unity passes through Initializing first.
        /// </summary>
        public void Start() { m_status = Position != null ? LocationServiceStatus.Running : LocationServiceStatus.Failed; }
        public void Start(float accuracy, float distance) { Start(); }
        public void Stop() { m_status = LocationServiceStatus.Stopped; }
    }

    /// <summary>No touch screen here: the host sends clicks and drags to objects, moving the one
    /// pointer (mousePosition; GetTouch gives a touch where it is).</summary>
    public static class Input
    {
        static readonly LocationService s_location = new LocationService();
        public static LocationService location { get { return s_location; } }
        /// <summary>
        /// Always 0 here, just as GetMouseButtonDown, GetKeyDown and GetAxis always give false or
        /// 0. Unity reads the devices.
        /// </summary>
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int i) { return new Touch { position = mousePosition }; }
        public static Vector3 mousePosition = Vector3.zero;
        public static bool GetMouseButtonDown(int b) { return false; }
        public static bool GetKeyDown(KeyCode k) { return false; }
        public static float GetAxis(string name) { return 0f; }
    }

    /// <summary>Rays against the active box colliders of the scene, nearest first.</summary>
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }

        public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
        {
            RaycastHit[] hits = RaycastAll(ray, distance);
            hit = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, float.PositiveInfinity); }

        public static RaycastHit[] RaycastAll(Ray ray, float distance)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Component c in EngineHost.AllSceneComponents())
            {
                Collider col = c as Collider;
                float d;
                if (col != null && col.enabled && col.gameObject.activeInHierarchy && col.Hit(ray, out d) && d <= distance)
                    hits.Add(new RaycastHit { collider = col, distance = d, point = ray.GetPoint(d) });
            }
            // Sorted nearest first here. Unity's RaycastAll gives hits in no guaranteed order.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
    }

    public enum TransparencySortMode { Default, Perspective, Orthographic }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float farClipPlane = 1000f;
        public float depth;
        public Rect rect = new Rect(0, 0, 1, 1);
        public TransparencySortMode transparencySortMode;

        public static Camera main
        {
            get
            {
                foreach (Component c in EngineHost.AllSceneComponents())
                    if (c is Camera && c.gameObject.tag == "MainCamera" && ((Camera)c).isActiveAndEnabled) return (Camera)c;
                return null;
            }
        }

        public Rect pixelRect
        {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
            set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        }

        /// <summary>
        /// The ray starts where the screen point lies on the camera's plane and runs straight along
        /// forward. FieldOfView is ignored, unlike Unity's perspective projection.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.forward); }
        public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 l = transform.InverseTransformPoint(p); return new Vector3(0.5f + l.x / Screen.width, 0.5f + l.y / Screen.height, l.z); }
        public Vector3 ViewportToWorldPoint(Vector3 p) { return transform.TransformPoint(new Vector3((p.x - 0.5f) * Screen.width, (p.y - 0.5f) * Screen.height, p.z)); }
        public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z)); }
    }
}
