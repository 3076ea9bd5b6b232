// Stand-in for the Unity engine (UnityEngine), made for running the game's scripts without Unity: objects, scene graph, lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal string nm = "";
        internal bool destroyed;
        public string name
        {
            get { Component c = this as Component; return c != null && c.go != null ? c.go.nm : nm; }
            set { Component c = this as Component; if (c != null && c.go != null) c.go.nm = value; else nm = value; }
        }
        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        internal virtual Object Dup() { return (Object)MemberwiseClone(); }

        public static Object Instantiate(Object original) { return Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }
        public static void Destroy(Object obj) { if ((object)obj != null) EngineHost.pendingDestroy.Add(obj); }
        public static void DestroyObject(Object obj) { Destroy(obj); }
        public static void DestroyImmediate(Object obj) { EngineHost.Kill(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target is Component ? ((Component)target).go : null);
            if (g != null) g.tr.root.go.keep = true;
        }

        static Object Clone(Object src, Vector3? pos, Quaternion? rot)
        {
            // Unity throws an ArgumentException with this message; the stub only logs it and
            // returns null.
            if ((object)src == null || src.destroyed) { Debug.LogError("The Object you want to instantiate is null."); return null; }
            GameObject sg = src as GameObject ?? (src is Component ? ((Component)src).go : null);
            if (sg == null) { Object o = src.Dup(); o.nm = src.nm + "(Clone)"; return o; }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<Component>();
            GameObject g = CloneTree(sg, map, pairs);
            foreach (Component c in pairs) CopyFields(c, (Component)map[c], map);
            g.nm = sg.nm + "(Clone)";
            g.tr.lp = pos ?? sg.tr.position; g.tr.lr = rot ?? sg.tr.rotation; g.tr.ls = sg.tr.localScale;
            g.inRoots = true; EngineHost.roots.Add(g); g.Refresh();
            return (Object)map[src];
        }
        static GameObject CloneTree(GameObject s, Dictionary<object, object> map, List<Component> pairs)
        {
            GameObject g = new GameObject(s.nm, false);
            g.tag = s.tag; g.layer = s.layer; g.self = s.self; g.notInScene = s.notInScene;
            g.tr.lp = s.tr.lp; g.tr.lr = s.tr.lr; g.tr.ls = s.tr.ls;
            map[s] = g; map[s.tr] = g.tr;
            foreach (Component c in s.comps)
            {
                if (c is Transform) continue;
                Component n = Component.Create(c.GetType());
                if (c is Behaviour) ((Behaviour)n).en = ((Behaviour)c).en;
                g.Attach(n); map[c] = n; pairs.Add(c);
            }
            foreach (Transform ch in s.tr.kids)
            {
                GameObject cg = CloneTree(ch.go, map, pairs);
                cg.tr.par = g.tr; g.tr.kids.Add(cg.tr);
            }
            return g;
        }
        static void CopyFields(Component s, Component d, Dictionary<object, object> map)
        {
            // Every instance field below the engine base classes is copied, including private
            // ones, and delegates are skipped; Unity's Instantiate copies only serialized fields.
            for (Type t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(s);
                    if (v is Delegate) continue;
                    if (v is Array && ((Array)v).Rank == 1)
                    {
                        Array a = (Array)((Array)v).Clone();
                        if (!a.GetType().GetElementType().IsValueType) for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
                        v = a;
                    }
                    else if (v is IList && v.GetType().IsGenericType)
                    {
                        IList l = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object x in (IList)v) l.Add(Remap(x, map));
                        v = l;
                    }
                    else v = Remap(v, map);
                    f.SetValue(d, v);
                }
        }
        static object Remap(object v, Dictionary<object, object> map) { object m; return v is Object && map.TryGetValue(v, out m) ? m : v; }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool self = true, running, inRoots, keep, dying, made;
        internal HashSet<string> notInScene;
        string tg = "Untagged";
        public GameObject() : this("New Game Object") { }
        // Made by the game's code while it runs: all its content is known, it holds no placeholders.
        public GameObject(string name) : this(name, true) { made = !EngineHost.building; }
        internal GameObject(string name, bool root)
        {
            nm = name; tr = new Transform(); Attach(tr);
            if (root) { inRoots = true; EngineHost.roots.Add(this); Refresh(); }
        }
        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get { return tg; } set { tg = value; } }
        public int layer { get; set; }
        public bool activeSelf { get { return self; } }
        public bool activeInHierarchy { get { return self && (tr.par == null || tr.par.go.activeInHierarchy); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public bool CompareTag(string t) { return tg == t; }
        public void SetActive(bool value) { if (self != value) { self = value; Refresh(); } }

        internal void Attach(Component c) { c.go = this; comps.Add(c); EngineHost.all.Add(c); }
        // Recomputes "running" (active in the live scene) down the tree and fires Awake/OnEnable/OnDisable on changes.
        internal void Refresh()
        {
            bool now = !destroyed && !dying && self && (tr.par == null ? inRoots && (keep || !EngineHost.building) : tr.par.go.running);
            if (now != running)
            {
                running = now;
                foreach (Component c in comps.ToArray())
                {
                    if (running != now) break;
                    if (c.go != this || c.destroyed) continue;
                    if (now && EngineHost.awakening != null) EngineHost.awakening.Add(c); else c.Activate(now);
                }
            }
            foreach (Transform ch in tr.kids.ToArray()) ch.go.Refresh();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(string className)
        {
            Type t = EngineHost.FindType(className);
            if (t == null) { Debug.LogError("Can't add component because class '" + className + "' doesn't exist!"); return null; }
            return AddComponent(t);
        }
        public Component AddComponent(Type t)
        {
            if (t == null || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t == typeof(Transform))
            { Debug.LogError("Can't add component '" + t + "' to " + nm); return null; }
            foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && Existing(r.m_Type0) == null) AddComponent(r.m_Type0);
            Component c = Component.Create(t);
            Attach(c);
            if (running) c.Activate(true);
            return c;
        }
        internal Component Existing(Type t)
        {
            foreach (Component c in comps) if (t.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        static bool Addable(Type t)
        {
            return t != null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface
                && t != typeof(Transform) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);
        }
        // A missing component is a placeholder for absent scene/prefab content: it is added (not on what code made).
        public Component GetComponent(Type t) { Component c = Existing(t); return c != null || made || !Addable(t) ? c : AddComponent(t); }
        /// <summary>
        /// A missing T on an object not made by code is added through GetComponent(Type), where
        /// Unity returns null.
        /// </summary>
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Component GetComponent(string type) { Type t = EngineHost.FindType(type); return t == null ? null : GetComponent(t); }
        public T GetComponentInChildren<T>() where T : Component
        {
            List<T> l = new List<T>(); Collect(this, l, true);
            // When nothing is found, a T is added to this object even if code made it, where Unity
            // returns null.
            return l.Count > 0 ? l[0] : Addable(typeof(T)) ? (T)AddComponent(typeof(T)) : null;
        }
        public T[] GetComponentsInChildren<T>() where T : Component { List<T> l = new List<T>(); Collect(this, l, false); return l.ToArray(); }
        static bool Collect<T>(GameObject g, List<T> l, bool first) where T : Component
        {
            if (!g.activeInHierarchy) return false;
            foreach (Component c in g.comps) if (c is T && !c.destroyed) { l.Add((T)c); if (first) return true; }
            foreach (Transform ch in g.tr.kids) if (Collect(ch.go, l, first) && first) return true;
            return false;
        }

        public static GameObject Find(string name)
        {
            string[] segs = name.Split('/');
            foreach (GameObject r in EngineHost.roots.ToArray()) { GameObject g = Search(r, x => Matches(x, segs)); if (g != null) return g; }
            int i = name.StartsWith("/") ? 1 : 0;
            // A name that matches nothing becomes a new root object, and a path gets its missing
            // parts made; Unity's Find returns null in both cases.
            if (segs.Length - i == 1) return new GameObject(segs[i], true);
            GameObject root = EngineHost.roots.Find(x => !x.destroyed && x.self && x.nm == segs[i]) ?? new GameObject(segs[i], true);
            return root.tr.Find(string.Join("/", segs, i + 1, segs.Length - i - 1)).go;
        }
        static bool Matches(GameObject g, string[] segs)
        {
            Transform t = g.tr;
            for (int i = segs.Length - 1; i >= 0; i--)
            {
                if (i == 0 && segs[0] == "") return t == null;
                if (t == null || t.go.nm != segs[i]) return false;
                t = t.par;
            }
            return true;
        }
        internal static GameObject Search(GameObject g, Predicate<GameObject> p)
        {
            if (g.destroyed || !g.self) return null;
            if (p(g)) return g;
            foreach (Transform ch in g.tr.kids) { GameObject r = Search(ch.go, p); if (r != null) return r; }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) { GameObject[] a = FindGameObjectsWithTag(tag); return a.Length > 0 ? a[0] : null; }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> l = new List<GameObject>();
            foreach (GameObject r in EngineHost.roots.ToArray()) Search(r, g => { if (g.tg == tag) l.Add(g); return false; });
            return l.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        // Unity makes a script whose only constructors take arguments too: it runs none of them.
        internal static Component Create(Type t)
        {
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return (Component)Activator.CreateInstance(t, true);
            Component c = (Component)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            Type b = t.BaseType;
            while (b.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) b = b.BaseType;
            b.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(c, null);
            return c;
        }
        public Transform transform { get { return go.tr; } }
        public GameObject gameObject { get { return go; } }
        public Renderer renderer { get { return go.renderer; } }
        public ParticleSystem particleSystem { get { return go.particleSystem; } }
        public Camera camera { get { return go.GetComponent<Camera>(); } }
        public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public Component GetComponent(string type) { return go.GetComponent(type); }
        public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(); }
        internal bool Running { get { return !destroyed && go != null && go.running; } }
        internal virtual void Activate(bool on) { }
        internal object Life(string method)
        {
            MethodInfo m = EngineHost.Method(GetType(), method, 0);
            if (m == null) return null;
            object r = EngineHost.Invoke(m, this, null);
            if (r is IEnumerator && this is MonoBehaviour) ((MonoBehaviour)this).StartCoroutine((IEnumerator)r);
            return r;
        }
    }

    public class Behaviour : Component
    {
        internal bool en = true, awoken, started;
        public bool enabled
        {
            get { return en; }
            set { if (en == value) return; en = value; if (Running && awoken) Life(value ? "OnEnable" : "OnDisable"); }
        }
        internal override void Activate(bool on)
        {
            if (on) { if (!awoken) { awoken = true; Life("Awake"); } if (en && Running) Life("OnEnable"); }
            else { if (en && awoken) Life("OnDisable"); EngineHost.StopCoroutines(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Returns nothing; Unity's StartCoroutine returns a Coroutine that can be yielded or
        /// passed to StopCoroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return;
            if (!Running) { Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!"); return; }
            EngineHost.StartCoroutine(this, routine);
        }
        public void StartCoroutine(string methodName)
        {
            MethodInfo m = EngineHost.Method(GetType(), methodName, 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return; }
            StartCoroutine((IEnumerator)EngineHost.Invoke(m, this, null));
        }
        public void StopAllCoroutines() { EngineHost.StopCoroutines(this); }
        public void Invoke(string methodName, float time) { EngineHost.invokes.Add(new EngineHost.Inv { owner = this, method = methodName, due = EngineHost.now + time }); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component
    {
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;
        internal Transform par;
        internal List<Transform> kids = new List<Transform>();

        public Transform parent { get { return par; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.par != null) t = t.par; return t; } }
        public int childCount { get { return kids.Count; } }
        public Transform GetChild(int index) { return kids[index]; }
        internal void SetParent(Transform p, bool keepWorld)
        {
            if (p == par) return;
            for (Transform t = p; t != null; t = t.par) if (t == this) { Debug.LogError("Cannot make " + name + " a child of itself"); return; }
            Vector3 pos = position, sc = lossyScale; Quaternion rot = rotation;
            if (par != null) par.kids.Remove(this); else { go.inRoots = false; EngineHost.roots.Remove(go); }
            par = p;
            if (p != null) p.kids.Add(this); else if (!go.destroyed) { go.inRoots = true; EngineHost.roots.Add(go); }
            if (keepWorld) { rotation = rot; ls = Vector3.Div(sc, p == null ? Vector3.one : p.lossyScale); position = pos; }
            go.Refresh();
        }
        // Finds a child by name or a/b/c path; a missing segment is created as an empty placeholder child.
        public Transform Find(string name)
        {
            // Unity returns null for any missing child; here only a name listed in the parent's
            // notInScene set does.
            Transform t = this;
            foreach (string s in name.Split('/'))
            {
                Transform n = t.kids.Find(k => k.go.nm == s);
                if (n == null && t.go.notInScene != null && t.go.notInScene.Contains(s)) return null;
                if (n == null) { GameObject g = new GameObject(s, true); g.tr.SetParent(t, false); n = g.tr; }
                t = n;
            }
            return t;
        }
        public Transform FindChild(string name) { return Find(name); }

        internal Vector3 TransformPoint(Vector3 p) { Vector3 v = lp + lr * Vector3.Scale(ls, p); return par == null ? v : par.TransformPoint(v); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (par != null) p = par.InverseTransformPoint(p);
            return Vector3.Div(Quaternion.Inverse(lr) * (p - lp), ls);
        }
        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Vector3 position { get { return par == null ? lp : par.TransformPoint(lp); } set { lp = par == null ? value : par.InverseTransformPoint(value); } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 lossyScale { get { return par == null ? ls : Vector3.Scale(par.lossyScale, ls); } }
        public Quaternion localRotation { get { return lr; } set { lr = value; } }
        public Quaternion rotation { get { return par == null ? lr : par.rotation * lr; } set { lr = par == null ? value : Quaternion.Inverse(par.rotation) * value; } }
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo) { position += relativeTo == Space.Self ? rotation * translation : translation; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
        public void Rotate(Vector3 eulerAngles) { lr = lr * Quaternion.Euler(eulerAngles); }
        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }
    }
}
