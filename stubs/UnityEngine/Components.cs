// Stand-in for the Unity engine (UnityEngine), made for running the game's scripts without Unity: built-in components and assets (they keep what is set on them, draw and sound nothing).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float size = 5;
        Rect r = new Rect(0, 0, 1, 1);
        /// <summary>
        /// Unlike Unity, whose main is null when no enabled camera is tagged MainCamera, this falls
        /// back to the first running enabled camera in EngineHost.all order.
        /// </summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Component c in EngineHost.all)
                {
                    Camera cam = c as Camera;
                    if (cam == null || !cam.en || !cam.Running) continue;
                    if (cam.go.CompareTag("MainCamera")) return cam;
                    if (first == null) first = cam;
                }
                return first;
            }
        }
        public float orthographicSize { get { return size; } set { size = value; } }
        public Rect rect { get { return r; } set { r = value; } }
        public float aspect { get { return Screen.width * r.width / (Screen.height * r.height); } }
        // Orthographic, looking along the camera's forward (its rotation turns the view).
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float vx = (p.x - r.x * Screen.width) / (r.width * Screen.width) * 2 - 1, vy = (p.y - r.y * Screen.height) / (r.height * Screen.height) * 2 - 1;
            return transform.position + transform.rotation * new Vector3(vx * size * aspect, vy * size, p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 d = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            return new Vector3((d.x / (size * aspect) + 1) / 2 * r.width * Screen.width + r.x * Screen.width,
                (d.y / size + 1) / 2 * r.height * Screen.height + r.y * Screen.height, d.z);
        }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.forward); }
    }

    public class Physics
    {
        // The nearest enabled collider on an active object that the ray crosses (a ray starting inside a box hits it at its origin).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit(); float best = float.MaxValue;
            foreach (Component c in EngineHost.all)
            {
                Collider b = c as Collider;
                if (b == null || !b.enabled || !b.Running) continue;
                Vector3 ctr = b.transform.position, h = Vector3.Scale(b.transform.lossyScale, b.Box) / 2;
                float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z }, m = { ctr.x, ctr.y, ctr.z }, e = { Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z) };
                float t0 = float.MinValue, t1 = float.MaxValue; bool hit = true;
                for (int i = 0; i < 3 && hit; i++)
                {
                    float lo = m[i] - e[i], hi = m[i] + e[i];
                    if (Math.Abs(d[i]) < 1e-9f) { hit = o[i] >= lo && o[i] <= hi; continue; }
                    float a = (lo - o[i]) / d[i], z = (hi - o[i]) / d[i];
                    t0 = Math.Max(t0, Math.Min(a, z)); t1 = Math.Min(t1, Math.Max(a, z)); hit = t0 <= t1;
                }
                if (!hit || t1 < 0) continue;
                float t = Math.Max(t0, 0);
                if (t < best) { best = t; hitInfo.c = b; hitInfo.p = ray.origin + ray.direction * t; }
            }
            return hitInfo.c != null;
        }
    }

    public class Collider : Component
    {
        bool on = true;
        public bool enabled { get { return on; } set { on = value; } }
        internal virtual Vector3 Box { get { return Vector3.one; } }
    }
    // The mesh is the placeholder's: its transform's unit box.
    public class MeshCollider : Collider { }

    public class BoxCollider : Collider
    {
        Vector3 sz = Vector3.one;
        public Vector3 size { get { return sz; } set { sz = value; } }
        internal override Vector3 Box { get { return sz; } }
    }

    public class Renderer : Component
    {
        Material[] mats;
        bool own;
        Material[] Mats { get { if (mats == null) mats = new Material[] { new Material() }; return mats; } }
        public Material sharedMaterial { get { return Mats[0]; } set { Mats[0] = value; own = false; } }
        // .material/.materials give this renderer its own copies, as Unity does.
        public Material material { get { return materials[0]; } }
        public Material[] materials
        {
            get
            {
                if (!own) { for (int i = 0; i < Mats.Length; i++) if (mats[i] != null) { mats[i] = (Material)mats[i].Dup(); mats[i].nm += " (Instance)"; } own = true; }
                return mats;
            }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Sprite sprite { get; set; } }
    public class LineRenderer : Renderer
    {
        internal Vector3[] positions = new Vector3[2];
        internal float startWidth = 1, endWidth = 1;
        public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            positions[index] = position;
        }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }

    public class Material : Object
    {
        Dictionary<string, Texture> tex = new Dictionary<string, Texture>();
        internal Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        internal Material() { color = Color.white; renderQueue = 2000; }
        public Color color { get; set; }
        public int renderQueue { get; set; }
        // A texture the material never got is a blank placeholder (the missing asset's content), made once.
        public Texture GetTexture(string propertyName) { Texture t; if (!tex.TryGetValue(propertyName, out t)) tex[propertyName] = t = new Texture(); return t; }
        public void SetTexture(string propertyName, Texture texture) { tex[propertyName] = texture; }
        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
        internal override Object Dup() { Material m = (Material)MemberwiseClone(); m.tex = new Dictionary<string, Texture>(tex); m.offsets = new Dictionary<string, Vector2>(offsets); return m; }
    }
    public class Texture : Object { internal Texture() { } }
    public class Sprite : Object
    {
        internal Rect r = new Rect(0, 0, 100, 100);
        internal Sprite() { }
        /// <summary>
        /// This is always 0,0,100,100 here, whatever the sprite; in Unity it is the sprite's own
        /// area in its texture.
        /// </summary>
        public Rect rect { get { return r; } }
    }
    public class AudioClip : Object
    {
        internal float len = 1;
        internal AudioClip() { }
        /// <summary>
        /// This is 1 second unless len is set internally; Unity gives the clip's real duration.
        /// </summary>
        public float length { get { return len; } }
    }

    public class AudioSource : Behaviour
    {
        internal AudioClip lastOneShot;
        internal float vol = 1, pit = 1;
        bool playing; double since;
        public AudioClip clip { get; set; }
        public float volume { get { return vol; } set { vol = value; } }
        public float pitch { get { return pit; } set { pit = value; } }
        public bool loop { get; set; }
        /// <summary>
        /// Pitch is ignored here. At pitch 2, Unity ends a one-second clip after half a second, but
        /// this still reports it playing for the full second.
        /// </summary>
        public bool isPlaying { get { return playing && clip != null && (loop || EngineHost.now < since + clip.length); } }
        public void Play() { playing = true; since = EngineHost.now; }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        /// <summary>
        /// This only remembers the clip. volumeScale is ignored, nothing plays and isPlaying is
        /// unchanged, whereas Unity plays the clip alongside the current one.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; }
    }

    public class Animation : Behaviour
    {
        internal string clipName;
        bool playing;
        public WrapMode wrapMode { get; set; }
        public bool isPlaying { get { return playing; } }
        public bool Play() { playing = true; return true; }
        /// <summary>
        /// This always returns true and stays playing until Stop. Unity returns false for a clip
        /// the component does not have, and stops when a non-looping clip ends.
        /// </summary>
        public bool Play(string animation) { clipName = animation; playing = true; return true; }
        public void Stop() { playing = false; }
    }

    public class Animator : Behaviour
    {
        internal Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
    }

    public class ParticleSystem : Component
    {
        internal float duration = 5;
        bool lp = true, playing; double since;
        public bool loop { get { return lp; } set { lp = value; } }
        // A non-looping system stops by itself after its duration.
        public bool isStopped { get { return !playing || (!lp && EngineHost.now >= since + duration); } }
        public void Play() { playing = true; since = EngineHost.now; }
        public void Stop() { playing = false; }
    }

    public class TextMesh : Component { public string text { get; set; } }

    public class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
    }
    public class GUI
    {
        public static Color color { get; set; }
        internal static string pressed, next;
        /// <summary>
        /// Position is ignored and no click is needed: every button whose text equals the pressed
        /// text answers true in that OnGUI pass.
        /// </summary>
        public static bool Button(Rect position, GUIContent content) { return pressed != null && content.text == pressed; }
    }
    public class GUILayout
    {
        public static bool Button(string text) { return GUI.pressed != null && text == GUI.pressed; }
        public static void Label(string text) { }
        public static void BeginVertical() { }
        public static void EndVertical() { }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        public static void Space(float pixels) { }
        public static int SelectionGrid(int selected, string[] texts, int xCount) { int i = Array.IndexOf(texts, GUI.pressed); return GUI.pressed != null && i >= 0 ? i : selected; }
    }

    public sealed class HideInInspector : Attribute { }
    public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
