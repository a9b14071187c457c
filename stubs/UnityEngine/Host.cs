// Stand-in for the Unity engine: the player loop, scenes, input, screen, time, application, resources, local urls (WWW)
// and logging.
// Host is the host side: what Unity's editor, player and the phone would do around the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameStep = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static bool assetMode, building, inFrame;
        static readonly List<Component> deferred = new List<Component>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabMakers = new Dictionary<string, Func<GameObject>>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static string pendingLevel;

        public static readonly List<string> Events = new List<string>();
        public static readonly List<string> Drawn = new List<string>();
        public static int ErrorCount;
        static string lastEvent;
        static int repeats;
        public static Texture2D CameraFrame;
        public static int ScreenWidth = 640, ScreenHeight = 1136;
        public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool QuitRequested;
        public static string PersistentDataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
            ?? Path.Combine(Path.GetTempPath(), "ColouringAR");

        // input of the current frame
        internal static Vector3 mousePosition, acceleration = new Vector3(0, 0, -1);
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static Touch[] touches = new Touch[0];
        internal static DeviceOrientation orientation = DeviceOrientation.Portrait;
        internal static Vector2 guiPoint;
        internal static bool guiDown, guiHeld;

        public static void Record(string line)
        {
            if (assetMode) return;
            if (line == lastEvent && Events.Count > 0) { Events[Events.Count - 1] = line + " (x" + ++repeats + ")"; return; }
            lastEvent = line; repeats = 1;
            Events.Add(line);
        }
        public static List<string> TakeEvents() { var e = Events.ToList(); Events.Clear(); lastEvent = null; return e; }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go && go.transform.parent == null) go.DestroyNow();
            objects.Clear(); pendingDestroy.Clear(); deferred.Clear(); scenes.Clear(); prefabMakers.Clear(); assets.Clear();
            Events.Clear(); Drawn.Clear(); ErrorCount = 0; lastEvent = null; pendingLevel = null;
            CameraFrame = null; ScreenWidth = 640; ScreenHeight = 1136; QuitRequested = false;
            Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Time.Reset(); Random.InitState(1);
            held.Clear(); down.Clear(); touches = new Touch[0];
            acceleration = new Vector3(0, 0, -1); orientation = DeviceOrientation.Portrait;
            Application.loadedLevelName = null;
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void RegisterPrefab(string path, Func<GameObject> make) { prefabMakers[path] = make; }

        internal static GameObject Prefab(string path)
        {
            Func<GameObject> make;
            if (!prefabMakers.TryGetValue(path, out make)) return null;
            Object cached;
            if (!assets.TryGetValue("prefab:" + path, out cached) || !cached)
            {
                assetMode = true;
                try { cached = make(); } finally { assetMode = false; }
                assets["prefab:" + path] = cached;
            }
            return (GameObject)cached;
        }

        public static void LoadScene(string name)
        {
            Action build;
            Record("scene " + name + (scenes.TryGetValue(name, out build) ? "" : " (not built here)"));
            Application.loadedLevelName = name;
            if (build == null) return;
            foreach (GameObject go in objects.ToArray()) if (go && go.transform.parent == null) go.DestroyNow();
            objects.Clear();
            building = true;
            try { build(); } finally { building = false; }
            foreach (Component c in deferred.ToArray()) Awaken(c);
            deferred.Clear();
        }
        internal static void RequestLevel(string name) { if (inFrame) pendingLevel = name; else LoadScene(name); }

        // Awake and OnEnable, once the object is active; deferred while a scene is being built, as scene files are read first.
        internal static void Awaken(Component c)
        {
            Animation an = c as Animation;
            if (an != null && an.playAutomatically && !building && !c.gameObject.isAsset && c.gameObject.activeInHierarchy) an.Play();
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || c.gameObject.isAsset || !c.gameObject.activeInHierarchy) return;
            if (building) { if (!deferred.Contains(c)) deferred.Add(c); return; }
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && c) Call(mb, "OnEnable");
        }

        internal static void SetActiveTree(GameObject root, bool activating, bool wasActive)
        {
            if (root.isAsset) return;
            foreach (GameObject go in Tree(root).ToArray())
            {
                if (activating && !wasActive && go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray()) Awaken(c);
                if (!activating && wasActive && go.activeInHierarchy)
                    foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                    {
                        if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
                        mb.StopAllCoroutines();
                    }
            }
        }

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform t in root.transform.children.ToArray())
                foreach (GameObject g in Tree(t.gameObject)) yield return g;
        }

        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[key] = m;
        }

        // Calls a message such as Update on a script; an exception is logged and the loop goes on, as in Unity.
        internal static void Call(Component c, string name, object arg = null)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return;
            try
            {
                object r = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
            }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + c.GetType().Name + "." + name + " " + e.InnerException.StackTrace.Split('\n')[0].Trim()); }
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return objects.ToArray().Where(g => g && g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray()).Where(m => m && m.awoken);
        }
        // Only scripts whose Start has run: one activated during this frame's updates starts next frame, as in Unity.
        static void CallAll(string name) { foreach (MonoBehaviour mb in Live()) if (mb.enabled && mb.started && mb && mb.gameObject.activeInHierarchy) Call(mb, name); }

        public static void RunFrames(int count) { for (int i = 0; i < count; i++) Frame(); }
        public static void RunSeconds(float seconds) { RunFrames(Mathf.CeilToInt(seconds / FrameStep)); }

        static void Frame()
        {
            inFrame = true;
            Time.Advance();
            Drawn.Clear();
            foreach (MonoBehaviour mb in Live()) if (!mb.started && mb.enabled) { mb.started = true; Call(mb, "Start"); }
            // FixedUpdate and the Rigidbody step run exactly once per frame. In Unity they run on
            // their own fixed timestep, so a frame can have none or several.
            CallAll("FixedUpdate");
            foreach (Rigidbody rb in objects.ToArray().Where(g => g && g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>())) rb.Step(Time.deltaTime);
            CallAll("Update");
            Resume(false);
            CallAll("LateUpdate");
            Render();
            // OnGUI once for each event, as Unity calls it: Layout, a tap's MouseUp and Layout again, then Repaint.
            EventType[] events = guiDown ? new[] { EventType.Layout, EventType.MouseUp, EventType.Layout, EventType.Repaint }
                : new[] { EventType.Layout, EventType.Repaint };
            foreach (EventType type in events)
            {
                Event.current.type = type;
                foreach (MonoBehaviour mb in Live()) if (mb.enabled && mb.gameObject.activeInHierarchy) { GUI.BeginCall(); Call(mb, "OnGUI"); }
            }
            Resume(true);
            foreach (Object o in pendingDestroy.ToArray()) o.DestroyNow();
            pendingDestroy.Clear();
            inFrame = false;
            down.Clear(); guiDown = false;
            if (pendingLevel != null) { string l = pendingLevel; pendingLevel = null; LoadScene(l); }
        }

        // What rendering does for scripts: each camera calls OnWillRenderObject on the objects it shows.
        static void Render()
        {
            GameObject[] live = objects.ToArray().Where(g => g && g.activeInHierarchy).ToArray();
            foreach (Camera cam in live.SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled).ToArray())
            {
                Camera.current = cam;
                foreach (GameObject go in live.Where(g => g.GetComponents<Renderer>().Any(r => r.enabled)))
                    foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) if (mb.enabled && mb.awoken) Call(mb, "OnWillRenderObject");
            }
            Camera.current = null;
            // GUITextures are drawn too: each enabled one with a texture, on an active object.
            foreach (GUITexture gt in live.SelectMany(g => g.GetComponents<GUITexture>()))
                if (gt.enabled && gt.texture) Drawn.Add("texture " + gt.texture.name);
        }

        static void Resume(bool endOfFrame)
        {
            foreach (MonoBehaviour mb in Live())
            {
                foreach (Coroutine co in mb.coroutines.ToArray()) if (co.Ready(endOfFrame)) co.Step(mb);
                mb.coroutines.RemoveAll(c => c.done);
            }
        }

        // Taps and touches: x, y in screen pixels from the top-left, as one points at a phone screen.
        public static void Tap(float x, float y) { Press(x, y, 1); }
        public static void Hold(float x, float y, int frames) { Press(x, y, frames); }
        static void Press(float x, float y, int frames)
        {
            mousePosition = new Vector3(x, ScreenHeight - y, 0);
            guiPoint = new Vector2(x, y);
            for (int i = 0; i < frames; i++)
            {
                held.Add(KeyCode.Mouse0); guiHeld = true;
                if (i == 0) { down.Add(KeyCode.Mouse0); guiDown = true; }
                touches = new[] { new Touch { phase = i == 0 ? TouchPhase.Began : TouchPhase.Stationary } };
                Frame();
            }
            held.Remove(KeyCode.Mouse0); guiHeld = false;
            touches = new Touch[0];
        }
        public static void Swipe(float dx, float dy)
        {
            touches = new[] { new Touch { deltaPosition = new Vector2(dx, dy), phase = TouchPhase.Moved } };
            Frame();
            touches = new Touch[0];
        }
        public static void Key(KeyCode key) { held.Add(key); down.Add(key); Frame(); held.Remove(key); }
        public static void Tilt(Vector3 a) { acceleration = a; }
        public static void Orient(DeviceOrientation o) { orientation = o; }

        // Delivers what the physics engine would: collisions and triggers between two objects, phase Enter, Stay or Exit.
        public static void Collide(GameObject a, GameObject b, string phase)
        {
            Send(a, "OnCollision" + phase, new Collision(b));
            Send(b, "OnCollision" + phase, new Collision(a));
        }
        public static void Trigger(GameObject a, GameObject b, string phase)
        {
            Send(a, "OnTrigger" + phase, b.GetComponent<Collider>());
            Send(b, "OnTrigger" + phase, a.GetComponent<Collider>());
        }
        static void Send(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) if (mb.enabled) Call(mb, message, arg);
        }

        public static IEnumerable<GameObject> AllObjects { get { return objects.Where(g => g); } }
    }

    public static class Time
    {
        public static float time, deltaTime, timeScale = 1f, realtimeSinceStartup, unscaledDeltaTime;
        /// <summary>
        /// Every frame lasts exactly FrameStep, scaled by timeScale. In Unity, deltaTime measures
        /// the real time between frames and changes from frame to frame.
        /// </summary>
        internal static void Advance()
        {
            unscaledDeltaTime = Host.FrameStep;
            deltaTime = Host.FrameStep * timeScale;
            time += deltaTime; realtimeSinceStartup += Host.FrameStep;
        }
        internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0; timeScale = 1; }
    }

    public static class Debug
    {
        /// <summary>
        /// Log and LogError only append a line to Host.Events and print nothing, unlike Unity,
        /// which writes to the console.
        /// </summary>
        public static void Log(object message) { Host.Record("log: " + message); }
        public static void LogError(object message) { Host.ErrorCount++; Host.Record("error: " + message); }
    }

    public enum KeyCode { None, Escape, Space, Return, Mouse0, Mouse1 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
    public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public struct Touch
    {
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return Host.mousePosition; } }
        public static bool GetKey(KeyCode k) { return Host.held.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return Host.down.Contains(k); }
        public static int touchCount { get { return Host.touches.Length; } }
        public static Touch GetTouch(int i) { return Host.touches[i]; }
        public static Vector3 acceleration { get { return Host.acceleration; } }
        public static DeviceOrientation deviceOrientation { get { return Host.orientation; } }
    }

    public static class Screen
    {
        public static int width { get { return Host.ScreenWidth; } }
        public static int height { get { return Host.ScreenHeight; } }
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
        public static bool autorotateToLandscapeLeft, autorotateToLandscapeRight, autorotateToPortrait = true, autorotateToPortraitUpsideDown;
    }

    public static class Application
    {
        /// <summary>
        /// Always Android, unlike Unity, which reports the platform the game is actually running
        /// on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string loadedLevelName { get; internal set; }
        public static void LoadLevel(string name) { Host.RequestLevel(name); }
        /// <summary>
        /// Quit only sets a flag and records an event; it does not end the program as Unity's does
        /// in a player.
        /// </summary>
        public static void Quit() { Host.QuitRequested = true; Host.Record("app quit"); }
        public static NetworkReachability internetReachability { get { return Host.Reachability; } }
        public static string persistentDataPath { get { Directory.CreateDirectory(Host.PersistentDataPath); return Host.PersistentDataPath; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets"); } }
        public static void CaptureScreenshot(string filename)
        {
            // Saves the PNG of Host.CameraFrame rather than the rendered screen, and writes
            // nothing when no frame is set; Unity captures what the screen shows.
            if (Host.CameraFrame) File.WriteAllBytes(Path.Combine(persistentDataPath, filename), Host.CameraFrame.EncodeToPNG());
        }
    }

    // A local url (file://) read at once, as a script reads its StreamingAssets through WWW.
    public class WWW
    {
        /// <summary>
        /// Reads the file at once when constructed, and isDone is always true. Unity's WWW loads in
        /// the background, and isDone stays false until the data arrives.
        /// </summary>
        public WWW(string url) { text = File.ReadAllText(new Uri(url).LocalPath); }
        public bool isDone { get { return true; } }
        public string text { get; private set; }
    }

    // Assets under the Resources folders beside the assemblies, and prefabs that the host registered.
    public static class Resources
    {
        static string[] files, names;
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                GameObject prefab = Host.Prefab(path);
                if (prefab) return prefab;
            }
            if (files == null)
            {
                string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
                files = Directory.Exists(dir) ? Directory.GetFiles(dir, "*", SearchOption.AllDirectories) : new string[0];
                names = files.Select(f => f.Substring(dir.Length + 1).Replace('\\', '/')).ToArray();
            }
            int i = path == "" ? -1 : Array.FindIndex(names, n => n.StartsWith(path + ".") && n.IndexOf('.', path.Length + 1) < 0);
            string file = i < 0 ? null : files[i];
            if (file == null) return null;
            string key = file + "|" + type.Name;
            Object asset;
            if (Host.assets.TryGetValue(key, out asset)) return asset;
            string ext = Path.GetExtension(file).ToLowerInvariant();
            string name = Path.GetFileNameWithoutExtension(file);
            // Only .png and .jpg files are read from disk. For any other file this gives an empty
            // GUISkin, Material or AudioClip chosen by extension, or a fresh instance of the
            // requested type, never filled from the file's content; Unity loads the asset that is
            // stored there.
            if (ext == ".png" || ext == ".jpg")
            {
                var tex = new Texture2D(2, 2) { name = name };
                tex.LoadImage(File.ReadAllBytes(file));
                asset = type == typeof(Sprite) ? (Object)Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : tex;
            }
            else if (type == typeof(Object)) asset = ext == ".guiskin" ? new GUISkin() : ext == ".mat" ? (Object)new Material() : new AudioClip();
            else if (!type.IsAbstract) asset = (Object)Activator.CreateInstance(type);
            if (asset != null) asset.name = name;
            return Host.assets[key] = asset;
        }
        /// <summary>
        /// Does nothing, unlike Unity, which frees assets that nothing refers to any more.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }
}
