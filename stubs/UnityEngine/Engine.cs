// Stand-in for the Unity player loop and the host side of the engine: scenes built in code,
// frames (Start, Update, Invoke, coroutines, render, OnGUI, end of frame, Destroy, scene load),
// UnitySendMessage, OnApplicationPause, and the input that the host feeds in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Timer { public string method; public double due; public float repeat; }

        /// <summary>
        /// deltaTime is fixed at 1/30 s instead of being measured as in Unity, and Time.now is the
        /// frame count times that value. Invoke timers therefore follow frames, not the wall clock.
        /// </summary>
        public const float DeltaTime = 1f / 30f;
        public static int FrameCount { get; private set; }
        /// <summary>Every exception that a script threw, in order; each is also written to standard error.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>Layer names that LayerMask.NameToLayer knows, by index.</summary>
        public static readonly List<string> Layers = new List<string>();

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Action> messages = new List<Action>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pendingScene;
        static int pendingFrame;
        static bool building;

        /// <summary>Forgets every scene, object and setting, so that a new host starts clean.</summary>
        public static void Reset()
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Clear();
            scenes.Clear(); Layers.Clear(); Exceptions.Clear(); messages.Clear();
            FrameCount = 0; pendingScene = null;
            Input.Clear(); GL.Lines.Clear();
            WWW.Cache.Clear();
            Resources.all.Clear();
            AndroidJavaObject.Calls.Clear();
        }

        static void Clear()
        {
            foreach (var go in objects.ToList()) Kill(go);
            objects.Clear(); behaviours.Clear(); routines.Clear(); toDestroy.Clear();
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Loads a scene at once: the objects of the scene before are destroyed.</summary>
        public static void LoadScene(string name)
        {
            Clear();
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            foreach (var b in behaviours.ToList()) Wake(b);
        }

        internal static void RequestScene(string name) { pendingScene = name; pendingFrame = FrameCount; }

        /// <summary>UnitySendMessage: the message runs at the start of the next frame.</summary>
        public static void Send(string objectName, string method, string text)
        {
            messages.Add(() => SendMessage(objectName, method, text));
        }

        /// <summary>OnApplicationPause(paused) reaches every script at the start of the next frame.</summary>
        public static void Pause(bool paused)
        {
            messages.Add(() => { foreach (var b in Live()) Call(b, "OnApplicationPause", paused); });
        }

        static void SendMessage(string objectName, string method, string text)
        {
            var go = GameObject.Find(objectName);
            if (go == null) { Debug.LogWarning("SendMessage: object " + objectName + " not found"); return; }
            bool received = false;
            foreach (var b in go.GetComponents().OfType<MonoBehaviour>().ToList())
            {
                var m = FindMethod(b.GetType(), method);
                if (m == null) continue;
                received = true;
                Call(b, m, m.GetParameters().Length == 0 ? new object[0] : new object[] { text });
            }
            if (!received) Debug.LogWarning("SendMessage " + method + " has no receiver on " + objectName);
        }

        public static void Frame()
        {
            FrameCount++;
            GL.Lines.Clear();
            var now = messages.ToList();
            messages.Clear();
            // Queued messages run before Start and Update in the frame, and a message queued while
            // they run waits for the next frame.
            foreach (var m in now) m();
            foreach (var b in Live().Where(b => !b.started).ToList())
            {
                if (!Active(b) || b.started) continue;
                b.started = true;
                if (Call(b, "Start") is IEnumerator routine) StartCoroutine(b, routine);
            }
            foreach (var b in Live().Where(b => b.started).ToList())
                if (Active(b)) Call(b, "Update");
            foreach (var b in Live().ToList())
                foreach (var t in b.timers.ToList())
                {
                    if (t.due > Time.now + 1e-6 || b.destroyed) continue;
                    if (t.repeat > 0) t.due += t.repeat; else b.timers.Remove(t);
                    Call(b, t.method);
                }
            foreach (var r in routines.ToList())
                if (!(r.wait is WaitForEndOfFrame) && r.readyFrame <= FrameCount) Step(r);
            foreach (var cam in Live<Camera>().Where(c => c.enabled).OrderBy(c => c.depth).ToList())
            {
                Camera.current = cam;
                CallActive("OnRenderObject");
            }
            Camera.current = null;
            // OnGUI runs once for each fed input event and not at all in a frame without input,
            // whereas Unity calls it every frame for layout and repaint too.
            foreach (var e in Input.events.ToList())
            {
                Event.current = e;
                CallActive("OnGUI");
            }
            Event.current = null;
            foreach (var r in routines.ToList())
                if (r.wait is WaitForEndOfFrame) { r.wait = null; Step(r); }
            foreach (var o in toDestroy.ToList()) Kill(o);
            toDestroy.Clear();
            routines.RemoveAll(r => r.done);
            Input.Clear();
            if (pendingScene != null && pendingFrame < FrameCount)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        static void CallActive(string method)
        {
            foreach (var b in Live().ToList()) if (Active(b)) Call(b, method);
        }

        static bool Active(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }
        static IEnumerable<MonoBehaviour> Live() { return behaviours.Where(b => !b.destroyed && !b.gameObject.destroyed); }
        internal static IEnumerable<T> Live<T>() where T : Component
        {
            return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents().OfType<T>());
        }
        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed); }

        internal static void Register(GameObject go) { objects.Add(go); }

        /// <summary>An asset from a bundle: not part of the scene, never updated or found.</summary>
        internal static void MakeAsset(GameObject go)
        {
            go.isAsset = true;
            objects.Remove(go);
            foreach (var child in go.transform.children) MakeAsset(child.gameObject);
        }

        internal static void AddBehaviour(MonoBehaviour b, bool wake = true)
        {
            behaviours.Add(b);
            if (wake) Wake(b);
        }

        internal static void WakeUp(GameObject go)
        {
            foreach (var b in go.GetComponentsInChildren<MonoBehaviour>()) Wake(b);
        }

        static void Wake(MonoBehaviour b)
        {
            if (building || b.awoken || b.gameObject.isAsset || !b.gameObject.activeInHierarchy) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        /// <summary>Like Unity's deserialiser: null serialized lists, arrays and [Serializable] classes become empty ones.</summary>
        internal static void FillSerializedFields(object c)
        {
            for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || f.GetValue(c) != null) continue;
                    var ft = f.FieldType;
                    if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                    else if (ft.IsClass && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && ft != typeof(string) && ft.GetConstructor(Type.EmptyTypes) != null)
                        f.SetValue(c, Activator.CreateInstance(ft));
                }
        }

        internal static void QueueDestroy(Object o) { if (o != null) toDestroy.Add(o); }

        static void Kill(Object o)
        {
            if (o is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) Kill(child.gameObject);
                foreach (var c in go.components) c.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
                behaviours.RemoveAll(b => b.destroyed);
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour mb) behaviours.Remove(mb);
            }
            o.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Coroutine { owner = owner };
            r.stack.Push(routine);
            routines.Add(r);
            Step(r);
            return r;
        }

        static void Step(Coroutine r)
        {
            if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { r.done = true; return; }
            while (true)
            {
                var top = r.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Report(e); r.done = true; return; }
                if (!moved)
                {
                    r.stack.Pop();
                    if (r.stack.Count == 0) { r.done = true; return; }
                    continue;
                }
                if (top.Current is IEnumerator nested) { r.stack.Push(nested); continue; }
                r.wait = top.Current;
                r.readyFrame = FrameCount + 1;
                return;
            }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            MethodInfo m = null;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        static object Call(MonoBehaviour b, string name, params object[] args)
        {
            var m = FindMethod(b.GetType(), name);
            if (m == null) return null;
            return Call(b, m, m.GetParameters().Length == args.Length ? args : new object[0]);
        }

        static object Call(MonoBehaviour b, MethodInfo m, object[] args)
        {
            try { return m.Invoke(b, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        static void Report(Exception e)
        {
            Exceptions.Add(e);
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int readyFrame;
        internal bool done;
    }

    public sealed class WaitForEndOfFrame { }

    public static class Time
    {
        public static float deltaTime { get { return Engine.DeltaTime; } }
        internal static double now { get { return Engine.FrameCount * (double)Engine.DeltaTime; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath { get; set; }
        /// <summary>The app package: a zip holding the StreamingAssets files under assets/.</summary>
        public static string dataPath { get; set; }
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
        public static int sleepTimeout { get; set; }
    }

    /// <summary>Kept in a file under Application.persistentDataPath, so values last to the next start.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in a text file of key=value lines, not in Android's preferences as in Unity.
        /// </summary>
        static string File { get { return System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Read()
        {
            var d = new Dictionary<string, string>();
            if (System.IO.File.Exists(File))
                foreach (var line in System.IO.File.ReadAllLines(File))
                {
                    int i = line.IndexOf('=');
                    if (i > 0) d[line.Substring(0, i)] = line.Substring(i + 1);
                }
            return d;
        }

        static void Write(string key, string value)
        {
            var d = Read();
            d[key] = value;
            // Every Set reads and rewrites the whole file at once, whereas Unity writes to disk on
            // Save or quit.
            System.IO.File.WriteAllLines(File, d.Select(p => p.Key + "=" + p.Value));
        }

        static string Get(string key) { return Read().TryGetValue(key, out var v) ? v : null; }

        public static int GetInt(string key, int defaultValue = 0) { var v = Get(key); return v == null ? defaultValue : int.Parse(v); }
        /// <summary>
        /// Values are stored with the invariant culture that Reset sets, so they parse back the
        /// same way.
        /// </summary>
        public static float GetFloat(string key, float defaultValue = 0) { var v = Get(key); return v == null ? defaultValue : float.Parse(v); }
        public static void SetInt(string key, int value) { Write(key, value.ToString()); }
        public static void SetFloat(string key, float value) { Write(key, value.ToString("R")); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene loads at the end of the next frame, as a load asked for in Start does in Unity.</summary>
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
    }
}
