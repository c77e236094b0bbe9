// Stand-in for Unity's services and engine components: Application, Debug, Time, Screen, SystemInfo,
// Input (set by the host for one frame), PlayerPrefs (kept in a file under persistentDataPath),
// Resources (reads dataPath/Resources), WWW (file and http; finishes at once), the Android bridge
// (writes each call it gets and never calls back), and the components that only keep their state:
// Animator (no animation plays), AudioSource, Camera, Material, GL (draws nothing), texts, renderers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public static class Application
    {
        static string persistent;
        public static string dataPath { get; set; }
        public static string persistentDataPath { get => persistent; set { persistent = value; PlayerPrefs.Reload(); } }
        public static int targetFrameRate { get; set; }
        /// <summary>
        /// Only writes the URL to the console, whereas Unity opens it in the system's browser or
        /// handler.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Fixed at one sixtieth of a second, whereas Unity gives the measured time of the last
        /// frame.
        /// </summary>
        public static float deltaTime => 1f / 60;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static float dpi { get; set; } = 320;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class SystemInfo { public static int systemMemorySize => 4096; }

    public enum KeyCode { Escape }

    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<int> held = new HashSet<int>(), wasHeld = new HashSet<int>();
        public static Vector3 mousePosition { get; private set; }
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static bool GetMouseButton(int button) => held.Contains(button);
        public static bool GetMouseButtonDown(int button) => held.Contains(button) && !wasHeld.Contains(button);
        // Set by the host for the next frame.
        public static void PressKey(KeyCode key) => keys.Add(key);
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void HoldMouseButton(int button, Vector3 position) { held.Add(button); mousePosition = position; }
        internal static void NextFrame() { wasHeld = held; held = new HashSet<int>(); keys.Clear(); axes.Clear(); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        static Dictionary<string, string> Prefs => prefs ??= File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();
        internal static void Reload() => prefs = null;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static int GetInt(string key) => int.Parse(GetString(key, "0"));
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());
        /// <summary>
        /// Writes the file on every set, whereas Unity keeps changes in memory until Save or
        /// application quit.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Prefs.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;
        public string text { get; }
        public override string ToString() => text;
    }

    public class AsyncOperation : YieldInstruction { public bool isDone => true; }
    public class ResourceRequest : AsyncOperation { public Object asset { get; internal set; } }

    public static class Resources
    {
        public static Object Load(string path)
        {
            string full = Path.Combine(Application.dataPath, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault() : null;
            Object asset = null;
            // Only these four extensions load, whereas Unity also makes TextAssets from .json,
            // .bytes and other text files.
            switch (Path.GetExtension(file ?? "").ToLowerInvariant())
            {
                case ".xml": case ".txt": asset = new TextAsset(File.ReadAllText(file)); break;
                case ".png": case ".jpg":
                    var t = new Texture2D(2, 2);
                    if (t.LoadImage(File.ReadAllBytes(file))) asset = t;
                    break;
            }
            if (asset != null) asset.name = Path.GetFileName(full);
            return asset;
        }
        public static T Load<T>(string path) where T : Object => Load(path) as T;
        /// <summary>
        /// Loads within the call and is done at once, whereas Unity loads over later frames.
        /// </summary>
        public static ResourceRequest LoadAsync(string path) => new ResourceRequest { asset = Load(path) };
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest { asset = Load<T>(path) };
    }

    public class WWW : IDisposable
    {
        public string error { get; }
        public byte[] bytes { get; }
        /// <summary>
        /// Blocks until the read or download ends, whereas Unity's WWW returns at once and fills in
        /// as frames pass.
        /// </summary>
        public WWW(string url)
        {
            try
            {
                if (url.StartsWith("file://")) bytes = File.ReadAllBytes(url.Substring(7));
                else
                {
                    using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
                    HttpResponseMessage response = client.GetAsync(url).Result;
                    if (response.IsSuccessStatusCode) bytes = response.Content.ReadAsByteArrayAsync().Result;
                    else error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) { error = e.GetBaseException().Message; }
        }
        public void LoadImageIntoTexture(Texture2D texture) { if (bytes != null) texture.LoadImage(bytes); }
        public void Dispose() { }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal AndroidJavaObject() { }
        public void Call(string methodName, params object[] args) => Console.WriteLine("Android: " + methodName + "(" + string.Join(", ", args) + ")");
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
        /// <summary>
        /// Gives a new empty object whatever the field name, whereas Unity reads the Java static
        /// field.
        /// </summary>
        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject();
    }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool v) && v;
        public void SetBool(string name, bool value) => parameters[name] = value;
        /// <summary>
        /// The trigger stays set until SetBool clears it, whereas Unity resets a trigger when a
        /// transition consumes it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying never returns to false, whereas Unity clears it when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Camera : Behaviour { }

    public class Material : Object
    {
        [NonSerialized] readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Material(string contents) { }
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
        public bool SetPass(int pass) => true;
    }

    public static class GL
    {
        public const int QUADS = 7;
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Begin(int mode) { }
        public static void Vertex3(float x, float y, float z) { }
        public static void End() { }
    }

    public class TextMesh : Component { public string text { get; set; } }
    public class GUIText : Behaviour { public string text { get; set; } }
    public class SpriteRenderer : Component { public string sortingLayerName { get; set; } }
    public class SkinnedMeshRenderer : Component { public Bounds bounds { get; set; } }
    public class Canvas : Behaviour { }
    public class CanvasRenderer : Component { }
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool blocksRaycasts { get; set; } = true;
        public bool interactable { get; set; } = true;
    }
}
