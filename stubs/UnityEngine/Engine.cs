// Stand-in for the Unity engine (UnityEngine), made for running the game's scripts without Unity: frame loop, host API, time, input, scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // What the host (example/ and tests) calls to play Unity's part.
    public static class EngineHost
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Component> all = new List<Component>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static List<Inv> invokes = new List<Inv>();
        internal static List<AsyncOperation> pendingLoads = new List<AsyncOperation>();
        static List<Co> coroutines = new List<Co>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static double now;
        internal static int frame;
        internal class Inv { public MonoBehaviour owner; public string method; public double due; public bool dead; }
        class Co { public MonoBehaviour owner; public Stack<IEnumerator> st = new Stack<IEnumerator>(); public object wait; public double until; public int at; public bool dead; }

        public static string LoadedScene { get; internal set; }
        public static bool QuitRequested { get; internal set; }
        public static readonly List<string> Logged = new List<string>();

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void SetPaths(string streamingAssets, string persistentData) { Application.sa = streamingAssets; Application.pd = persistentData; PlayerPrefs.prefs = null; }
        public static void SetScreen(int w, int h) { Screen.w = w; Screen.h = h; }
        public static void SetMouse(Vector3 position, bool leftHeld, bool rightHeld = false) { Input.nextPos = position; Input.nextHeld = leftHeld; Input.nextRHeld = rightHeld; }
        public static void PressKey(KeyCode key) { Input.nextKeys.Add(key); }
        // The next frame's OnGUI pass answers true for the GUI button (or selection grid entry) with this text.
        public static void PressGUI(string text) { GUI.next = text; }
        public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }
        public static void RegisterAsset(string path, Object asset) { Resources.registered[path] = asset; }
        // Children that the scene does not hold (prefabs instantiated under parent at run time): Find answers null for them, as in Unity.
        public static void NotInScene(GameObject parent, params string[] names) { parent.notInScene = new HashSet<string>(names); }
        // An untyped Resources.Load under this path prefix makes a blank of this type (e.g. "soundeffect/" -> AudioClip).
        public static void SetAssetType(string pathPrefix, Type type) { Resources.folderTypes[pathPrefix] = type; }
        // A prefab asset: not in the scene, no lifecycle; Instantiate gives a live copy.
        public static GameObject CreatePrefab(string name) { return new GameObject(name, false); }
        public static List<GameObject> Roots() { return roots.FindAll(g => !g.destroyed); }

        public static void Reset()
        {
            foreach (GameObject r in roots.ToArray()) MarkDestroyed(r);
            foreach (Object o in Resources.cache.Values) if (o is GameObject || o is Component) MarkDestroyed(o is Component ? ((Component)o).go : (GameObject)o);
            roots.Clear(); building = false; all.RemoveAll(c => c.destroyed); pendingDestroy.Clear(); invokes.Clear(); pendingLoads.Clear(); coroutines.Clear();
            now = 0; frame = 0; LoadedScene = null; QuitRequested = false; Logged.Clear();
            Input.Clear(); GUI.next = null; Resources.cache.Clear(); PlayerPrefs.prefs = null;
        }
        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true; g.running = false;
            foreach (Component c in g.comps) c.destroyed = true;
            foreach (Transform t in g.tr.kids) MarkDestroyed(t.go);
        }

        public static void Run(float seconds) { for (int n = (int)Math.Ceiling(seconds / 0.02 - 1e-6); n > 0; n--) Step(); }
        public static void Step()
        {
            frame++; now = frame * 0.02;
            Input.NextFrame();
            for (int i = 0; i < all.Count; i++)
            {
                MonoBehaviour b = all[i] as MonoBehaviour;
                if (b != null && !b.started && b.en && b.Running) { b.started = true; b.Life("Start"); }
            }
            // There is exactly one FixedUpdate per frame. In Unity, FixedUpdate may run zero or
            // several times per frame depending on elapsed time.
            Each("FixedUpdate"); Each("Update");
            foreach (Co c in coroutines.ToArray()) if (!c.dead && c.at < frame && Ready(c)) Advance(c);
            coroutines.RemoveAll(c => c.dead);
            foreach (Inv v in invokes.ToArray())
            {
                if (v.dead || v.due > now + 1e-6) continue;
                v.dead = true;
                if (v.owner.destroyed) continue;
                MethodInfo m = Method(v.owner.GetType(), v.method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + v.owner.GetType().Name + "." + v.method + " couldn't be called.");
                else Invoke(m, v.owner, null);
            }
            invokes.RemoveAll(v => v.dead);
            Each("LateUpdate");
            GUI.pressed = GUI.next; GUI.next = null; Each("OnGUI"); GUI.pressed = null;
            // End of frame.
            while (pendingDestroy.Count > 0) { Object[] d = pendingDestroy.ToArray(); pendingDestroy.Clear(); foreach (Object o in d) Kill(o); }
            foreach (AsyncOperation op in pendingLoads.ToArray()) { pendingLoads.Remove(op); Load(op.scene); op.isDone = true; op.progress = 1; }
            all.RemoveAll(c => c.destroyed);
        }
        static void Each(string method)
        {
            foreach (Component c in all.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.started && b.en && b.Running) b.Life(method);
            }
        }

        // Unity's SendMessage: calls the method on every component of go that has it (0 or 1 parameter).
        public static void SendMessage(GameObject go, string method, object arg = null)
        {
            bool any = false;
            foreach (Component c in go.comps.ToArray())
            {
                MethodInfo m = Method(c.GetType(), method, arg != null ? 1 : 0) ?? Method(c.GetType(), method, arg != null ? 0 : 1);
                if (m == null || c.destroyed) continue;
                any = true;
                Invoke(m, c, m.GetParameters().Length == 0 ? null : new object[] { arg });
            }
            if (!any) Debug.LogError("SendMessage " + method + " has no receiver!");
        }
        // Calls a method by name on a component, or on every component of a GameObject that has it; false if none has it.
        public static bool Call(Object target, string method, object[] args)
        {
            if ((object)target == null) return false;
            int n = args == null ? 0 : args.Length; bool any = false;
            Component[] cs = target is GameObject ? ((GameObject)target).comps.ToArray() : new Component[] { (Component)target };
            foreach (Component c in cs)
            {
                MethodInfo m = c.destroyed ? null : Method(c.GetType(), method, n);
                if (m != null) { any = true; Invoke(m, c, args); }
            }
            return any;
        }

        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo Method(Type type, string name, int argc)
        {
            MethodInfo r;
            if (methods.TryGetValue((type, name, argc), out r)) return r;
            for (Type t = type; t != null && r == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argc && !m.ContainsGenericParameters) { r = m; break; }
            return methods[(type, name, argc)] = r;
        }
        // Calls game code as Unity does: an exception is logged and the caller goes on.
        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                if (args != null)
                    for (int i = 0; i < ps.Length; i++)
                    {
                        Type pt = ps[i].ParameterType;
                        if (args[i] == null) { if (pt.IsValueType) args[i] = Activator.CreateInstance(pt); }
                        else if (!pt.IsInstanceOfType(args[i]) && args[i] is IConvertible)
                            args[i] = pt.IsEnum ? Enum.ToObject(pt, args[i]) : Convert.ChangeType(args[i], pt);
                    }
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            catch (Exception e) { LogException(e); }
            return null;
        }
        // Logged as Unity does, without the stand-in's own frames.
        internal static void LogException(Exception e)
        {
            Debug.LogError(string.Join("\n", Array.FindAll(e.ToString().Split('\n'), l => !l.Contains(" System.Reflection.") && !l.Contains(" UnityEngine.EngineHost."))));
        }
        static Dictionary<string, Type> types = new Dictionary<string, Type>();
        internal static Type FindType(string name)
        {
            Type r;
            if (types.TryGetValue(name, out r)) return r;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] ts;
                try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types; }
                foreach (Type t in ts) if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t)) { r = t; break; }
                if (r != null) break;
            }
            if (r != null) types[name] = r;
            return r;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator e)
        {
            Co c = new Co { owner = owner };
            c.st.Push(e); coroutines.Add(c); Advance(c);
        }
        internal static void StopCoroutines(Behaviour owner) { foreach (Co c in coroutines) if (c.owner == (object)owner) c.dead = true; }
        static bool Ready(Co c)
        {
            if (c.owner.destroyed) { c.dead = true; return false; }
            object w = c.wait;
            if (w is WaitForSeconds) return now >= c.until - 1e-6;
            if (w is WWW) return ((WWW)w).WaitFrame();
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            return true;
        }
        // Runs the coroutine to its next yield; a yielded IEnumerator runs inside it.
        static void Advance(Co c)
        {
            while (!c.dead)
            {
                IEnumerator top = c.st.Peek(); bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); c.dead = true; return; }
                if (c.dead) return;
                if (!more) { c.st.Pop(); if (c.st.Count == 0) c.dead = true; continue; }
                object y = top.Current;
                if (y is IEnumerator) { c.st.Push((IEnumerator)y); continue; }
                c.wait = y; c.at = frame;
                if (y is WaitForSeconds) c.until = now + ((WaitForSeconds)y).seconds;
                return;
            }
        }

        // Destroys now: OnDisable/OnDestroy, then removed from its parent and the scene.
        internal static void Kill(Object o)
        {
            if ((object)o == null || o.destroyed) return;
            GameObject g = o as GameObject;
            if (g != null)
            {
                SetDying(g); g.Refresh();
                Finish(g);
                if (g.tr.par != null) { g.tr.par.kids.Remove(g.tr); g.tr.par = null; } else { g.inRoots = false; roots.Remove(g); }
                return;
            }
            Component c = o as Component;
            if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
            if (c != null)
            {
                if (c.Running && c is Behaviour && ((Behaviour)c).en) c.Life("OnDisable");
                Drop(c); c.go.comps.Remove(c);
                return;
            }
            o.destroyed = true;
        }
        static void SetDying(GameObject g) { g.dying = true; foreach (Transform t in g.tr.kids) SetDying(t.go); }
        static void Finish(GameObject g)
        {
            foreach (Transform t in g.tr.kids.ToArray()) Finish(t.go);
            foreach (Component c in g.comps.ToArray()) Drop(c);
            g.destroyed = true;
        }
        static void Drop(Component c)
        {
            if (c is Behaviour && ((Behaviour)c).awoken) c.Life("OnDestroy");
            c.destroyed = true;
            if (c is Behaviour) StopCoroutines((Behaviour)c);
            foreach (Inv v in invokes) if (v.owner == (object)c) v.dead = true;
        }

        internal static void Load(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.\nTo add a level to the build settings use the menu File->Build Settings...");
                return;
            }
            foreach (GameObject r in roots.ToArray()) if (!r.keep) Kill(r);
            all.RemoveAll(c => c.destroyed);
            LoadedScene = name;
            // As a scene load: the whole scene is built, then Awake/OnEnable run, in the scripts' execution order.
            building = true;
            try { build(); } finally { building = false; }
            awakening = new List<Component>();
            try { foreach (GameObject r in roots.ToArray()) r.Refresh(); }
            finally
            {
                List<Component> woken = awakening; awakening = null;
                foreach (Component c in woken.OrderBy(x => { int o; return order.TryGetValue(x.GetType(), out o) ? o : 0; }))
                    if (c.Running && !(c is Behaviour && ((Behaviour)c).awoken)) c.Activate(true);
            }
        }
        internal static bool building;
        internal static List<Component> awakening;
        static Dictionary<Type, int> order = new Dictionary<Type, int>();
        // The project's Script Execution Order: a script with a lower number awakes first when a scene loads (default 0).
        public static void SetExecutionOrder(Type script, int value) { order[script] = value; }
        internal static bool Known(string name) { return scenes.ContainsKey(name); }
    }

    public class Time
    {
        /// <summary>
        /// This is always 0.02, the step of EngineHost.Step; in Unity it is the real duration of
        /// the last frame and varies.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
        public static float time { get { return (float)EngineHost.now; } }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        internal string scene;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public class Application
    {
        internal static string sa = System.IO.Path.Combine(Environment.CurrentDirectory, "StreamingAssets"), pd = Environment.CurrentDirectory;
        public static string streamingAssetsPath { get { return sa; } }
        public static string persistentDataPath { get { return pd; } }
        public static RuntimePlatform platform
        {
            get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
        }
        public static void LoadLevel(string name) { EngineHost.Load(name); }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            if (!EngineHost.Known(name)) { EngineHost.Load(name); return null; }
            AsyncOperation op = new AsyncOperation { scene = name };
            EngineHost.pendingLoads.Add(op);
            return op;
        }
        /// <summary>
        /// This only sets QuitRequested and logs; frames keep running until the host stops calling
        /// Step, whereas a Unity player would close.
        /// </summary>
        public static void Quit() { EngineHost.QuitRequested = true; Debug.Log("Application.Quit()"); }
    }

    public class Screen
    {
        /// <summary>
        /// The size stays 1280x720 unless the host calls SetScreen; Unity reports the real screen
        /// or window size.
        /// </summary>
        internal static int w = 1280, h = 720;
        public static int width { get { return w; } }
        public static int height { get { return h; } }
    }

    public class Input
    {
        internal static Vector3 pos, nextPos;
        internal static bool held, nextHeld, down, up, rheld, nextRHeld, rdown, rup;
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static void NextFrame()
        {
            down = nextHeld && !held; up = !nextHeld && held; held = nextHeld; pos = nextPos;
            rdown = nextRHeld && !rheld; rup = !nextRHeld && rheld; rheld = nextRHeld;
            keys = nextKeys; nextKeys = new HashSet<KeyCode>();
        }
        internal static void Clear() { pos = nextPos = Vector3.zero; held = nextHeld = down = up = rheld = nextRHeld = rdown = rup = false; keys.Clear(); nextKeys.Clear(); axes.Clear(); }
        public static Vector3 mousePosition { get { return pos; } }
        // The host's pointer is also the phone's one finger: a touch while held and on the frame it lifts.
        public static int touchCount { get { return held || up ? 1 : 0; } }
        public static Touch GetTouch(int index)
        {
            if (index >= touchCount) throw new ArgumentException("Index out of bounds.");
            return new Touch { phase = down ? TouchPhase.Began : up ? TouchPhase.Ended : TouchPhase.Moved, position = pos };
        }
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        /// <summary>
        /// Only buttons 0 and 1 are modeled: button 2 (middle) always gives false here, while Unity
        /// reports its state.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 ? held : button == 1 && rheld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 ? down : button == 1 && rdown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 ? up : button == 1 && rup; }
    }

    public class Debug
    {
        public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// This adds an "ERROR: " prefix to the text, whereas Unity keeps the text as it is and
        /// marks the entry as an error log type.
        /// </summary>
        public static void LogError(object message) { Write("ERROR: " + (message == null ? "Null" : message.ToString())); }
        static void Write(string s) { lock (EngineHost.Logged) EngineHost.Logged.Add(s); Console.Out.WriteLine(s); }
    }

    public class AndroidJavaClass
    {
        // Installed by the Android activity stand-in: (className, method, args) -> result.
        public static Func<string, string, object[], object> Handler;
        string cls;
        public AndroidJavaClass(string className) { cls = className; }
        public R CallStatic<R>(string methodName, params object[] args)
        {
            // With no Handler, this logs and returns default(R) instead of calling into Java as
            // Unity does on Android; a result not of type R is converted with Convert.ChangeType.
            if (Handler == null) { Debug.LogError("AndroidJavaClass " + cls + "." + methodName + ": no Java side"); return default(R); }
            object r = Handler(cls, methodName, args);
            return r == null ? default(R) : r is R ? (R)r : (R)Convert.ChangeType(r, typeof(R));
        }
    }
}
