// Stand-in for the Unity engine (UnityEngine), made for running the game's scripts without Unity: Resources, PlayerPrefs, WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Resources
    {
        internal static Dictionary<string, Object> registered = new Dictionary<string, Object>();
        internal static Dictionary<string, Type> folderTypes = new Dictionary<string, Type>();
        internal static Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        // A registered asset, else a blank one named after the path's last segment (made once per path and type).
        public static Object Load(string path, Type systemTypeInstance)
        {
            // Unity returns null when no asset is at the path; here a missing asset of a
            // GameObject, Component or concrete Object type is made blank, and only other types
            // give null.
            Type t = systemTypeInstance ?? typeof(Object);
            Object o;
            if (registered.TryGetValue(path, out o) && o && t.IsInstanceOfType(o)) return o;
            if (t == typeof(Object))
            {
                t = typeof(GameObject); int best = -1;
                foreach (var kv in folderTypes) if (path.StartsWith(kv.Key) && kv.Key.Length > best) { best = kv.Key.Length; t = kv.Value; }
            }
            if (cache.TryGetValue((path, t), out o) && o) return o;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                GameObject g = new GameObject(name, false);
                o = t == typeof(GameObject) ? g : g.GetComponent(t);
            }
            else if (typeof(Object).IsAssignableFrom(t) && !t.IsAbstract) { o = (Object)Activator.CreateInstance(t, true); o.nm = name; }
            else return null;
            return cache[(path, t)] = o;
        }
    }

    public class PlayerPrefs
    {
        internal static Dictionary<string, string> prefs;
        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs == null)
                    prefs = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string>();
                return prefs;
            }
        }
        static void Save() { Directory.CreateDirectory(Application.persistentDataPath); System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Prefs)); }
        public static string GetString(string key) { string v; return Prefs.TryGetValue(key, out v) ? v : ""; }
        /// <summary>
        /// Each set rewrites the JSON file at once; Unity keeps changes in memory until quit or
        /// PlayerPrefs.Save, and stores them in a platform store rather than in this file.
        /// </summary>
        public static void SetString(string key, string value) { Prefs[key] = value; Save(); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }
    }

    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    // file:// (or a plain path) is read from disk at once; http(s) is a real request on a background task.
    public class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient();
        volatile bool done;
        byte[] data = new byte[0];
        string err;
        Task task;
        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            if (url.StartsWith("http://") || url.StartsWith("https://")) { task = Task.Run(() => Request(url, form)); return; }
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (path.Length > 2 && path[0] == '/' && path[2] == ':') path = path.Substring(1);
            try { data = System.IO.File.ReadAllBytes(path); }
            catch (Exception) { err = "Couldn't open file " + path; }
            done = true;
        }
        async Task Request(string url, WWWForm form)
        {
            try
            {
                HttpResponseMessage r = form == null ? await http.GetAsync(url) : await http.PostAsync(url, new FormUrlEncodedContent(form.fields));
                data = await r.Content.ReadAsByteArrayAsync();
                if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (Exception e) { err = e.Message; }
            done = true;
        }
        public bool isDone { get { return done; } }
        // A frame with a request in flight takes a frame of real time (0.02 s), as it does in Unity.
        internal bool WaitFrame() { if (task != null && !done) task.Wait(20); return done; }
        public string error { get { return done ? err : null; } }
        public byte[] bytes { get { return done ? data : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        /// <summary>
        /// Does nothing here; Unity's Dispose aborts a download that is still in progress.
        /// </summary>
        public void Dispose() { }
    }
}
