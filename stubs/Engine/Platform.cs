// Stand-in for the Unity engine's platform services: Debug, Application, Screen, Input fed by the
// host, PlayerPrefs kept in a JSON file, Resources.Load from the Resources folder next to the
// build (text files as TextAsset, blank placeholders for art, prefabs as an object carrying the
// component named like the file), cameras, renderers, particles, audio sources, WWW over HTTP,
// scene loading handed to the host, attributes, and a plain Android bridge. Own code.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Plain logs go to stderr only when UNITY_LOG is set; errors always do.</summary>
        public static bool verbose = Environment.GetEnvironmentVariable("UNITY_LOG") != null;
        public static void Log(object m) { if (verbose) Console.Error.WriteLine(m); }
        public static void LogWarning(object m) { if (verbose) Console.Error.WriteLine("warning: " + m); }
        public static void LogError(object m) { Console.Error.WriteLine("error: " + m); }
        public static void LogFormat(string f, params object[] a) { Log(string.Format(f, a)); }
        public static void LogErrorFormat(string f, params object[] a) { LogError(string.Format(f, a)); }
    }

    public enum RuntimePlatform { WindowsEditor, OSXEditor, LinuxPlayer, Android, IPhonePlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, Japanese, Korean, Unknown }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Application
    {
        /// <summary>
        /// A fixed value, where Unity reports the platform the player actually runs on; here it
        /// stays Android unless code assigns the field, so platform checks take their Android
        /// branch.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        /// <summary>
        /// Fixed at Korean, where Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage = SystemLanguage.Korean;
        /// <summary>
        /// Fixed at local-network reachability, where Unity reports the device's current
        /// connection.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string version = "1.0.0";
        public static bool isEditor = false;
        public static int targetFrameRate = -1;
        public static bool runInBackground;
        /// <summary>Folder for player data; UNITY_DATA sets it, else a folder in the user's profile.</summary>
        public static string dataPath = Environment.GetEnvironmentVariable("UNITY_DATA")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "idlegame");
        public static string persistentDataPath { get { Directory.CreateDirectory(dataPath); return dataPath; } }
        public static string temporaryCachePath { get { string p = Path.Combine(dataPath, "cache"); Directory.CreateDirectory(p); return p; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        /// <summary>
        /// Unlike Unity, which closes the player, this only raises a flag on Engine for the host to
        /// act on.
        /// </summary>
        public static void Quit() { Engine.QuitRequested = true; }
        /// <summary>
        /// Nothing is opened, where Unity hands the URL to the system browser; the URL is only
        /// logged, and only when UNITY_LOG is set.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public static class Screen
    {
        public static int sleepTimeout = SleepTimeout.SystemSetting;
        /// <summary>
        /// Fixed at 720 by 1280, where Unity reports the real screen size in pixels.
        /// </summary>
        public static int width = 720, height = 1280;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
        public int fingerId;
    }

    public enum KeyCode { Escape }

    /// <summary>Pointer and key state, set by the host for the frame it runs next.</summary>
    public static class Input
    {
        static readonly bool[] s_held = new bool[3], s_down = new bool[3], s_up = new bool[3];
        public static Vector3 mousePosition;
        public static bool GetMouseButtonDown(int b) { return s_down[b]; }
        public static bool GetMouseButtonUp(int b) { return s_up[b]; }
        public static bool GetMouseButton(int b) { return s_held[b]; }
        /// <summary>
        /// There is at most one touch, made from mouse button 0 while it is held, where Unity
        /// counts the fingers actually on the screen.
        /// </summary>
        public static int touchCount { get { return s_held[0] ? 1 : 0; } }
        /// <summary>
        /// The index is ignored and fingerId stays 0, so any index gives the one mouse-made touch,
        /// where Unity throws for an index past touchCount; the phase is never Moved or Canceled.
        /// </summary>
        public static Touch GetTouch(int i) { return new Touch { position = mousePosition, phase = s_down[0] ? TouchPhase.Began : s_up[0] ? TouchPhase.Ended : TouchPhase.Stationary }; }
        static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }
        /// <summary>The host presses a key (the device's back button is Escape) for one frame.</summary>
        public static void PressKey(KeyCode key) { s_keysDown.Add(key); }
        public static void Press(int b = 0) { s_held[b] = true; s_down[b] = true; }
        public static void Release(int b = 0) { s_held[b] = false; s_up[b] = true; }
        internal static void EndFrame() { Array.Clear(s_down, 0, 3); Array.Clear(s_up, 0, 3); s_keysDown.Clear(); }
    }

    /// <summary>Key-value player data, written through to persistentDataPath/playerprefs.json.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> s_data;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }
        static Dictionary<string, JsonElement> Data
        {
            get
            {
                if (s_data == null)
                    s_data = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                return s_data;
            }
        }
        /// <summary>Forgets what is in memory, so the next read loads the file again (a restart).</summary>
        public static void Reload() { s_data = null; }
        /// <summary>
        /// Every set writes the whole file at once, where Unity keeps changes in memory until Save
        /// or quit.
        /// </summary>
        static void Set(string key, object v) { Data[key] = JsonSerializer.SerializeToElement(v); Save(); }
        public static void Save() { if (s_data != null) File.WriteAllText(FilePath, JsonSerializer.Serialize(s_data)); }
        public static bool HasKey(string key) { return Data.ContainsKey(key); }
        public static void DeleteKey(string key) { Data.Remove(key); Save(); }
        public static void DeleteAll() { Data.Clear(); Save(); }
        public static void SetString(string key, string v) { Set(key, v); }
        public static void SetInt(string key, int v) { Set(key, v); }
        public static void SetFloat(string key, float v) { Set(key, v); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string def)
        {
            return Data.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.String ? e.GetString() : def;
        }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int def)
        {
            return Data.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : def;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float def)
        {
            return Data.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number ? (float)e.GetDouble() : def;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public byte[] bytes { get; internal set; }
    }
    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture { }
    public class Sprite : Object { }
    public class Font : Object { }
    public class AudioClip : Object { public float length; }
    public class Material : Object { }
    public class Shader : Object { }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        static readonly string[] s_textExt = { "", ".txt", ".json", ".tsv", ".csv", ".bytes" };
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (s_cache.TryGetValue(key, out var cached) && cached) return cached;
            // Unity gives null for a path with no asset, but Make returns a fresh prefab object or
            // a blank placeholder for most types even when no file exists. Only TextAsset, a
            // component type the file-named class does not supply, and abstract or
            // constructor-less types come back null.
            Object o = Make(path, type);
            if (o != null) { o.name = Path.GetFileName(path); s_cache[key] = o; }
            return o;
        }

        static Object Make(string path, Type type)
        {
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                foreach (var ext in s_textExt)
                {
                    string f = Path.Combine(Root, path + ext);
                    if (File.Exists(f)) return new TextAsset { text = File.ReadAllText(f), bytes = File.ReadAllBytes(f) };
                }
                if (type == typeof(TextAsset)) return null;
            }
            if (type == typeof(GameObject) || type == typeof(Object)) return Prefab(path);
            if (typeof(Component).IsAssignableFrom(type))
            {
                var go = Prefab(path);
                return go == null ? null : go.GetComponent(type);
            }
            if (type == typeof(Spine.Unity.SkeletonDataAsset))
                return new Spine.Unity.SkeletonDataAsset { skeletonJSON = Load<TextAsset>(path) };
            // Art and sound: a blank placeholder of the asked type.
            if (!type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null) return (Object)Activator.CreateInstance(type);
            return null;
        }

        /// <summary>Set by the host: fills in what the prefab file at the path would hold beyond its fields.</summary>
        public static Action<string, GameObject> PrefabLoaded;

        /// <summary>A prefab: an inactive template object carrying the component named like the
        /// file, or a blank placeholder object when no class has that name.</summary>
        static GameObject Prefab(string path)
        {
            string name = Path.GetFileName(path);
            Type t = FindType(name);
            var go = new GameObject(name) { asset = true };
            Engine.RemoveRoot(go);
            if (t != null && typeof(Component).IsAssignableFrom(t)) go.AddComponent(t);
            PrefabLoaded?.Invoke(path, go);
            return go;
        }

        public static Type FindType(string name)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t;
                try { t = asm.GetTypes().FirstOrDefault(x => x.Name == name && !x.IsNested); }
                catch (System.Reflection.ReflectionTypeLoadException) { continue; }
                if (t != null) return t;
            }
            return null;
        }

        /// <summary>
        /// Returns finished at once and frees nothing, not even the load cache above, where Unity
        /// unloads assets no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone;
        public float progress { get { return isDone ? 1f : 0f; } }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 1f;
        public bool orthographic = true;
        public static Camera main
        {
            get
            {
                // Falls back to the first camera found when none is tagged MainCamera, where Unity
                // gives null; cameras are not checked for being enabled either.
                Camera first = null;
                foreach (var go in Engine.Roots.ToArray())
                    foreach (var c in go.GetComponentsInChildren<Camera>())
                    {
                        if (c.CompareTag("MainCamera")) return c;
                        if (first == null) first = c;
                    }
                return first;
            }
        }
        /// <summary>Screen pixels map to world units one to one here.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
        public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
    }

    public class Renderer : Component
    {
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public bool enabled = true;
        public Material material = new Material();
    }
    public class MeshRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public struct MainModule { public float duration; }
        public MainModule main = new MainModule { duration = 1f };
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only sets the flag: nothing is emitted, isPlaying stays true until Stop,
        /// main.duration never ends it, and Clear below does nothing.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, mute;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, where Unity turns it false when a non-looping clip
        /// ends; PlayOneShot below does nothing at all.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { }
    }

    public sealed class WWWForm
    {
        readonly Dictionary<string, string> m_fields = new Dictionary<string, string>();
        public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
        public void AddField(string key, string value) { m_fields[key] = value; }
        public void AddField(string key, int value) { m_fields[key] = value.ToString(); }
        public byte[] data
        {
            get
            {
                return System.Text.Encoding.UTF8.GetBytes(string.Join("&", m_fields.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value))));
            }
        }
    }

    /// <summary>An HTTP request that runs in the background; isDone turns true when it ends.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        volatile bool m_done;
        public string error { get; private set; }
        public string text { get; private set; }
        public byte[] bytes { get; private set; }
        Task m_request;
        // Frames here run faster than the clock, so a poll waits (at most the timeout) for the answer.
        public bool isDone { get { m_request.Wait(s_client.Timeout); return m_done; } }
        public override bool keepWaiting { get { return !isDone; } }

        public WWW(string url) : this(url, (byte[])null, null) { }
        public WWW(string url, WWWForm form) : this(url, form?.data, form?.headers) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null)
            {
                req.Content = new ByteArrayContent(postData);
                if (headers != null)
                    foreach (var h in headers)
                        if (!req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value)) req.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            m_request = s_client.SendAsync(req).ContinueWith(t =>
            {
                try
                {
                    var resp = t.Result;
                    bytes = resp.Content.ReadAsByteArrayAsync().Result;
                    text = System.Text.Encoding.UTF8.GetString(bytes);
                    if (!resp.IsSuccessStatusCode) error = ((int)resp.StatusCode) + " " + resp.ReasonPhrase;
                }
                catch (Exception e) { error = e.GetBaseException().Message; text = ""; }
                m_done = true;
            });
        }
        public void Dispose() { }
    }

    /// <summary>No Android runtime here: objects answer with empty values.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public T Call<T>(string method, params object[] args) { return Empty<T>(); }
        public void Call(string method, params object[] args) { }
        public T Get<T>(string field) { return Empty<T>(); }
        public T GetStatic<T>(string field) { return Empty<T>(); }
        public T CallStatic<T>(string method, params object[] args) { return Empty<T>(); }
        public void CallStatic(string method, params object[] args) { }
        static T Empty<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("") : default(T); }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string name) : base(name) { } }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public class HideInInspector : Attribute { }
    /// <summary>
    /// These attributes keep none of their arguments, where Unity's store them for the Inspector
    /// (the header text, the range bounds, the tooltip), so reading them by reflection gets no
    /// values back.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string h) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float h) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int a, int b) { } }
    [AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int l) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string m) { } }
    [AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string m) { } }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; public int buildIndex; }

    /// <summary>Scene loading is the host's: the scene is built at the end of the frame.</summary>
    public static class SceneManager
    {
        public static string[] BuildScenes = new string[0];
        public static void LoadScene(string name) { Engine.RequestScene(name); }
        public static void LoadScene(int index) { Engine.RequestScene(BuildScenes[index]); }
        public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveScene, buildIndex = Array.IndexOf(BuildScenes, Engine.ActiveScene) }; }
    }
}
