// 替身: Unity 的静态服务 Debug, Time, Screen, Input, Application, PlayerPrefs, Resources (与 TextAsset)。
// 没有窗口与输入设备: Screen 为固定的 1080x1920 竖屏, Input 无输入 (宿主/测试可设 mousePosition、anyKeyDown, 按下的键 keyDown)。
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message ?? "Null"); }
        public static void LogWarning(object message) { Console.WriteLine("[Warning] " + message); }
        public static void LogError(object message) { Console.WriteLine("[Error] " + message + Environment.NewLine + new System.Diagnostics.StackTrace(1, false)); }
        public static void LogException(Exception exception) { Console.WriteLine("[Exception] " + exception); }
    }

    public static class Time
    {
        static double s_Time, s_Unscaled;
        static float s_Delta, s_UnscaledDelta, s_TimeScale = 1f;
        internal static bool s_InFixed;

        public static float time { get { return (float)s_Time; } }
        internal static double timeAsDouble { get { return s_Time; } }
        public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_Delta; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDelta; } }
        public static float unscaledTime { get { return (float)s_Unscaled; } }
        /// <summary>
        /// This returns the same simulated unscaled total that Advance adds up, not wall-clock
        /// seconds as in Unity. So it does not move between Advance calls.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)s_Unscaled; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        public static float timeScale
        {
            get { return s_TimeScale; }
            set { if (value < 0) throw new ArgumentException("Time.timeScale is out of range."); s_TimeScale = value; }
        }

        internal static void Advance(float dt)
        {
            s_UnscaledDelta = dt; s_Delta = dt * s_TimeScale;
            s_Time += s_Delta; s_Unscaled += dt; frameCount++;
        }
        internal static void Clear()
        {
            s_Time = s_Unscaled = 0; s_Delta = s_UnscaledDelta = 0; s_TimeScale = 1f; frameCount = 0; fixedDeltaTime = 0.02f;
        }
    }

    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public static class Input
    {
        /// <summary>指针的屏幕坐标 (替身: 宿主/测试设置)。</summary>
        public static Vector3 mousePosition { get; set; }
        /// <summary>替身: 宿主/测试设为 true 后只在下一帧内为 true。</summary>
        public static bool anyKeyDown { get { return s_AnyKeyDown || keyDown != null; } set { s_AnyKeyDown = value; } }
        static bool s_AnyKeyDown;
        /// <summary>替身: 宿主/测试设的键只在下一帧内算按下 (同时 anyKeyDown)。</summary>
        public static KeyCode? keyDown { get; set; }
        public static bool GetKeyDown(KeyCode key) { return keyDown == key; }
        internal static void EndFrame() { s_AnyKeyDown = false; keyDown = null; }
        internal static void Clear() { EndFrame(); mousePosition = Vector3.zero; }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Application
    {
        public static string persistentDataPath { get { return EngineLoop.DataPath; } }
        /// <summary>程序目录 (Resources/ 在其下)。</summary>
        public static string dataPath { get { return EngineLoop.BaseDir; } }
        /// <summary>游戏是安卓版 (脚本按 UNITY_ANDROID 编译)。</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>替身: 不退出进程, 只记下请求。</summary>
        public static bool quitRequested { get; private set; }
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
        internal static void ClearQuit() { quitRequested = false; }
    }

    /// <summary>键值存于 persistentDataPath/PlayerPrefs.txt; Save() 与每次 RunFrames 结束时写盘。</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, KeyValuePair<char, string>> s_Data;
        static bool s_Dirty;
        static string FilePath { get { return Path.Combine(EngineLoop.DataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, KeyValuePair<char, string>> Data
        {
            get
            {
                if (s_Data != null) return s_Data;
                s_Data = new Dictionary<string, KeyValuePair<char, string>>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        var p = line.Split('\t');
                        if (p.Length == 3) s_Data[Uri.UnescapeDataString(p[1])] = new KeyValuePair<char, string>(p[0][0], Uri.UnescapeDataString(p[2]));
                    }
                return s_Data;
            }
        }
        static void Set(string key, char type, string value) { Data[key] = new KeyValuePair<char, string>(type, value); s_Dirty = true; }
        static string Get(string key, char type)
        {
            KeyValuePair<char, string> v;
            return Data.TryGetValue(key, out v) && v.Key == type ? v.Value : null;
        }

        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { var s = Get(key, 'i'); return s == null ? defaultValue : int.Parse(s, CultureInfo.InvariantCulture); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { var s = Get(key, 'f'); return s == null ? defaultValue : float.Parse(s, CultureInfo.InvariantCulture); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
        public static bool HasKey(string key) { return Data.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Data.Remove(key)) s_Dirty = true; }
        public static void DeleteAll() { Data.Clear(); s_Dirty = true; Save(); }
        public static void Save() { s_Dirty = true; Flush(); }

        internal static void Flush()
        {
            if (!s_Dirty || s_Data == null) return;
            Directory.CreateDirectory(EngineLoop.DataPath);
            // Unity keeps PlayerPrefs in the platform's own store, but this stub writes one text
            // line per key: type letter, escaped key and escaped value, separated by tabs. When
            // the file is read back, lines without exactly three fields are dropped.
            File.WriteAllLines(FilePath, s_Data.Select(p => p.Value.Key + "\t" + Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value.Value)));
            s_Dirty = false;
        }
        internal static void Unload() { s_Data = null; s_Dirty = false; }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public byte[] bytes { get; internal set; }
    }

    /// <summary>Resources.Load: 文本资源读 &lt;程序目录&gt;/Resources/&lt;path&gt;.* (缺失为 null); 其余类型给同一路径同一个空白占位对象。</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        /// <summary>
        /// Without a type, Unity returns whatever asset lies at the path. This stub always asks for
        /// a GameObject, so a text file loaded this way comes back as an empty placeholder object
        /// instead of a TextAsset.
        /// </summary>
        public static Object Load(string path) { return Load(path, typeof(GameObject)); }

        static Object Load(string path, Type type)
        {
            if (type == typeof(Object) || type.IsAbstract && typeof(Component).IsAssignableFrom(type) == false) type = typeof(GameObject);
            bool isGo = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            var key = (isGo ? "GameObject" : type.FullName) + ":" + path;
            Object o;
            if (!s_Cache.TryGetValue(key, out o) || o == null)
            {
                var name = path.Substring(path.LastIndexOf('/') + 1);
                if (type == typeof(TextAsset)) o = LoadText(path, name);
                else if (isGo) o = Placeholders.NewAsset(name);
                else { o = (Object)Activator.CreateInstance(type, true); o.name = name; }
                if (o == null) return null;
                s_Cache[key] = o;
            }
            return isGo && type != typeof(GameObject) ? ((GameObject)o).GetComponent(type) : o;
        }

        static TextAsset LoadText(string path, string name)
        {
            var full = Path.Combine(Path.Combine(EngineLoop.BaseDir, "Resources"), path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var file = Directory.GetFiles(dir, name + ".*").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta"));
            if (file == null) return null;
            return new TextAsset { name = name, text = File.ReadAllText(file, Encoding.UTF8), bytes = File.ReadAllBytes(file) };
        }

        internal static void ClearCache() { s_Cache.Clear(); }
    }
}
