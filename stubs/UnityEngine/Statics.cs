// Stand-in for the Unity 4 engine (UnityEngine): Application, Time, Input, Physics, Debug, PlayerPrefs,
// Resources, Screen, SystemInfo, Security. Settings (environment variables):
//   GAME_PREFS_DIR  folder of the PlayerPrefs file (default ~/.match3-prefs)
//   GAME_RESOURCES  folder of the Resources data (default: Resources beside the program)
//   GAME_OFFLINE=1  Application.internetReachability reports NotReachable
//   GAME_LOG=0      Debug.Log stays quiet (warnings and errors still print)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum RuntimePlatform { Android, IPhonePlayer, LinuxPlayer }
    public enum KeyCode { None, Escape, Q, Space, Return, Menu }

    public static class Application
    {
        public static string loadedLevelName = "";
        public static int loadedLevel { get { return Array.IndexOf(Engine.Levels, loadedLevelName); } }
        public static int targetFrameRate = 30;
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string persistentDataPath { get { return PlayerPrefs.Folder; } }
        public static NetworkReachability internetReachability
        {
            get { return Environment.GetEnvironmentVariable("GAME_OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }
        /// <summary>Loads at the end of the frame: what is not DontDestroyOnLoad goes, the host builds the scene.</summary>
        public static void LoadLevel(string name) { Debug.Log("Application.LoadLevel " + name); Engine.pendingLevel = name; }
        public static void LoadLevel(int index) { LoadLevel(Engine.Levels[index]); }
        public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
        public static void CaptureScreenshot(string file) { Debug.Log("Application.CaptureScreenshot " + file); }
    }

    public static class Time
    {
        public static float time, deltaTime, timeScale = 1f;
        /// <summary>
        /// Both follow Time.time here; in Unity realtimeSinceStartup ignores timeScale and
        /// timeSinceLevelLoad restarts at each level load.
        /// </summary>
        public static float realtimeSinceStartup { get { return time; } }
        public static float timeSinceLevelLoad { get { return time; } }
        public static int frameCount { get { return Engine.frameCount; } }
    }

    public static class Screen
    {
        public static int width = 720, height = 1280;
        public static bool sleepTimeout;
    }

    public static class SystemInfo
    {
        public static int systemMemorySize { get { return 2048; } }
        public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
        public static string deviceUniqueIdentifier { get { return "00000000"; } }
        public static string deviceModel { get { return "host"; } }
    }

    public static class QualitySettings
    {
        public static int masterTextureLimit;
    }

    public static class Security
    {
        public static bool PrefetchSocketPolicy(string ip, int port) { return true; }
    }

    /// <summary>Fed by the host each frame: the mouse (at world points) and the keys let go.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool multiTouchEnabled;
        static bool held, down, up;
        static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        public static void Feed(Vector3 position, bool button)
        {
            mousePosition = position;
            down = button && !held;
            up = !button && held;
            held = button;
        }
        public static void KeyUp(KeyCode k) { keysUp.Add(k); }
        public static void EndFrame() { down = up = false; keysUp.Clear(); }
        public static bool GetMouseButtonDown(int b) { return b == 0 && down; }
        public static bool GetMouseButtonUp(int b) { return b == 0 && up; }
        public static bool GetMouseButton(int b) { return b == 0 && held; }
        public static bool GetKeyUp(KeyCode k) { return keysUp.Contains(k); }
        /// <summary>
        /// GetKeyDown reports the frame a key was let go, as GetKeyUp does; Unity reports the frame
        /// it is pressed.
        /// </summary>
        public static bool GetKeyDown(KeyCode k) { return keysUp.Contains(k); }
        /// <summary>
        /// GetKey is always false here; Unity reports a key held down.
        /// </summary>
        public static bool GetKey(KeyCode k) { return false; }
        public static int touchCount { get { return held ? 1 : 0; } }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.MaxValue, -1); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray, out hit, distance, -1); }
        /// <summary>
        /// Only the ray's origin and the mask reach the engine, so direction and distance are
        /// ignored, unlike Unity, which casts along the ray up to distance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int mask)
        {
            GameObject g = Engine.HitAt(ray.origin, mask);
            // point is the object's position here, not where the ray meets its collider as in
            // Unity.
            hit = g == null ? default(RaycastHit) : new RaycastHit { transform = g.transform, collider = g.GetComponent<Collider>(), point = g.transform.position };
            return g != null;
        }
    }

    public static class Debug
    {
        static readonly bool quiet = Environment.GetEnvironmentVariable("GAME_LOG") == "0";
        public static void Log(object m) { if (!quiet) Console.Error.WriteLine("[log] " + m); }
        public static void Log(object m, Object context) { Log(m); }
        public static void LogWarning(object m) { Console.Error.WriteLine("[warning] " + m); }
        public static void LogError(object m) { Console.Error.WriteLine("[error] " + m); }
        public static void LogError(object m, Object context) { LogError(m); }
        public static void LogException(Exception e) { Console.Error.WriteLine("[exception] " + e); }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawRay(Vector3 a, Vector3 b) { }
    }

    /// <summary>Kept in PlayerPrefs.json under the folder that GAME_PREFS_DIR names, written on each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        internal static string Folder
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_PREFS_DIR");
                return string.IsNullOrEmpty(dir) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".match3-prefs") : dir;
            }
        }
        static string FilePath { get { return Path.Combine(Folder, "PlayerPrefs.json"); } }
        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
                return values;
            }
        }
        /// <summary>
        /// Each set writes the file at once; Unity writes PlayerPrefs to disk on Save or when the
        /// application quits.
        /// </summary>
        static void Put(string key, object v) { Values[key] = JsonSerializer.SerializeToElement(v); Save(); }
        /// <summary>Drops what is held in memory so that the file is read again (a new start).</summary>
        public static void Reload() { values = null; }
        public static void Save()
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void SetInt(string key, int v) { Put(key, v); }
        public static void SetFloat(string key, float v) { Put(key, v); }
        public static void SetString(string key, string v) { Put(key, v ?? ""); }
        public static int GetInt(string key, int def = 0)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int i) ? i : def;
        }
        public static float GetFloat(string key, float def = 0f)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : def;
        }
        public static string GetString(string key, string def = "")
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : def;
        }
    }

    /// <summary>A TextAsset where Resources/&lt;path&gt;.* exists; else a blank prefab of that name.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        public static string Folder
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_RESOURCES");
                return string.IsNullOrEmpty(dir) ? Path.Combine(AppContext.BaseDirectory, "Resources") : dir;
            }
        }
        /// <summary>
        /// Load never gives null here: a path with no file yields a blank GameObject, where Unity
        /// returns null.
        /// </summary>
        public static Object Load(string path)
        {
            if (cache.TryGetValue(path, out Object o)) return o;
            string dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file != null) o = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
            else o = new GameObject(Path.GetFileName(path), false);
            return cache[path] = o;
        }
        /// <summary>
        /// The type is ignored, so whatever the path holds comes back; Unity loads only an object
        /// of that type.
        /// </summary>
        public static Object Load(string path, Type type) { return Load(path); }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
        public static void UnloadUnusedAssets() { }
    }
}
