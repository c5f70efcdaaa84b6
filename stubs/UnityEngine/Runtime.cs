// Stand-in for the Unity engine: Time, Input, Screen, Application, PlayerPrefs, Resources, Debug, the coroutine
// yield instructions and WWW, as the game's scripts call them. The host drives time and input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; internal set; }
        public static int frameCount { get; internal set; }
        /// <summary>
        /// Only the host moves this clock, through Time.Advance and by the host's own step, unlike
        /// Unity, where it follows the real clock from start-up.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        internal static float s_LevelLoadTime;
        public static float timeSinceLevelLoad { get { return time - s_LevelLoadTime; } }
        /// <summary>
        /// There is no cap, so a long step becomes deltaTime in full, times timeScale, unlike
        /// Unity, which limits deltaTime to Time.maximumDeltaTime.
        /// </summary>
        internal static void Advance(float dt)
        {
            unscaledTime += dt;
            deltaTime = dt * timeScale; time += deltaTime;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323, Mouse1, Mouse2
    }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Keys, mouse and touches: the host presses and releases them; the engine keeps the frame's state.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_NextDown = new HashSet<KeyCode>(), s_NextUp = new HashSet<KeyCode>();
        static readonly List<Touch> s_Touches = new List<Touch>();
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static Touch[] touches { get { return s_Touches.ToArray(); } }
        public static int touchCount { get { return s_Touches.Count; } }
        public static bool GetKey(KeyCode k) { return s_Held.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return s_Down.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return s_Up.Contains(k); }
        public static bool GetMouseButton(int b) { return GetKey(KeyCode.Mouse0 + b); }
        public static bool GetMouseButtonDown(int b) { return GetKeyDown(KeyCode.Mouse0 + b); }
        public static bool GetMouseButtonUp(int b) { return GetKeyUp(KeyCode.Mouse0 + b); }

        /// <summary>The host presses a key (or KeyCode.Mouse0): down in the next frame, held until released.</summary>
        public static void Press(KeyCode k) { s_NextDown.Add(k); }
        public static void Release(KeyCode k) { s_NextUp.Add(k); }
        /// <summary>The host's touches for the next frames: a finger at a screen position in a phase.</summary>
        public static void SetTouches(params Touch[] t) { s_Touches.Clear(); s_Touches.AddRange(t); }
        internal static void BeginFrame()
        {
            s_Down.Clear(); s_Up.Clear();
            foreach (KeyCode k in s_NextDown) { s_Down.Add(k); s_Held.Add(k); }
            foreach (KeyCode k in s_NextUp) { s_Up.Add(k); s_Held.Remove(k); }
            s_NextDown.Clear(); s_NextUp.Clear();
        }
        internal static void EndFrame()
        {
            for (int i = s_Touches.Count - 1; i >= 0; i--)
            {
                Touch t = s_Touches[i];
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) s_Touches.RemoveAt(i);
                else if (t.phase == TouchPhase.Began) { t.phase = TouchPhase.Stationary; s_Touches[i] = t; }
            }
        }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
    public struct Resolution { public int width, height, refreshRate; }
    public static class Screen
    {
        public static int width { get; set; } = 640;
        public static int height { get; set; } = 1136;
        public static bool fullScreen { get; set; } = true;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        /// <summary>
        /// The refresh rate is fixed at 60 and the size is whatever width and height hold, unlike
        /// Unity, which reports the display's own mode.
        /// </summary>
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
        French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian,
        Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian,
        Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
    }

    public static class Application
    {
        static string s_DataRoot = Path.Combine(Path.GetTempPath(), "unity-standin");
        /// <summary>The folder that the host chooses for the save data.</summary>
        public static string dataRoot { get { return s_DataRoot; } set { s_DataRoot = value; PlayerPrefs.Reload(); } }
        public static string persistentDataPath { get { string p = Path.Combine(s_DataRoot, "persistent"); Directory.CreateDirectory(p); return p; } }
        public static string temporaryCachePath { get { string p = Path.Combine(s_DataRoot, "cache"); Directory.CreateDirectory(p); return p; } }
        public static bool isPlaying { get { return true; } }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>The app's version name (Android's versionName); 1.0.3 is the version the code names as its own.</summary>
        public static string version { get { return "1.0.3"; } }
        public static bool isQuitting { get; private set; }

        public static void LoadLevelAdditive(string name) { EngineLoop.LoadSceneLater(name); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { return EngineLoop.LoadSceneAsync(name); }
        /// <summary>Ends the app as the engine does (EngineLoop.Quit); the host stops after the command.</summary>
        public static void Quit() { isQuitting = true; Debug.Log("Application.Quit"); EngineLoop.Quit(); }
        /// <summary>
        /// This only logs the URL, where Unity hands it to the device to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
    }

    public static class QualitySettings
    {
        /// <summary>
        /// The body is empty, so the quality level stays as it was, unlike Unity, which switches to
        /// the level at index.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { }
    }

    /// <summary>Kept in a file under the host's data folder, so a second start sees what the first one saved.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;
        static string FilePath { get { Directory.CreateDirectory(Application.dataRoot); return Path.Combine(Application.dataRoot, "playerprefs.txt"); } }
        static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) s_Values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                        }
                }
                return s_Values;
            }
        }
        internal static void Reload() { s_Values = null; }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }
        public static void SetInt(string key, int v) { Values[key] = "i" + v; }
        public static void SetFloat(string key, float v) { Values[key] = "f" + v.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
        public static void SetString(string key, string v) { Values[key] = "s" + v; }
        public static int GetInt(string key, int def = 0) { string v; return Values.TryGetValue(key, out v) && v[0] == 'i' ? int.Parse(v.Substring(1)) : def; }
        public static float GetFloat(string key, float def = 0f) { string v; return Values.TryGetValue(key, out v) && v[0] == 'f' ? float.Parse(v.Substring(1), System.Globalization.CultureInfo.InvariantCulture) : def; }
        public static string GetString(string key, string def = "") { string v; return Values.TryGetValue(key, out v) && v[0] == 's' ? v.Substring(1) : def; }
        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        /// <summary>
        /// The bytes come from the text encoded again as UTF-8, so a file that is not UTF-8 text
        /// does not give back its own bytes, unlike Unity, which returns the file's raw bytes.
        /// </summary>
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
        public TextAsset(string text) { this.text = text; }
    }

    /// <summary>Text assets from the Resources folder at the repository's root; prefabs that the host registers.</summary>
    public static class Resources
    {
        public static string root = FindRoot();
        static string FindRoot()
        {
            for (string d = AppContext.BaseDirectory; d != null; d = Path.GetDirectoryName(d))
                if (Directory.Exists(Path.Combine(d, "Resources")) && File.Exists(Path.Combine(d, "Game.csproj"))) return Path.Combine(d, "Resources");
            return Path.Combine(Directory.GetCurrentDirectory(), "Resources");
        }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            Object asset = EngineLoop.FindAsset(path);
            if (asset != null && type.IsInstanceOfType(asset)) return asset;
            // Only text is read from disk here: for any other type the host has not registered,
            // such as a sprite, this stub gives null where Unity would load the asset.
            if (type != typeof(Object) && type != typeof(TextAsset)) return null;
            foreach (string file in Directory.Exists(Path.GetDirectoryName(Path.Combine(root, path))) ? Directory.GetFiles(Path.GetDirectoryName(Path.Combine(root, path)), Path.GetFileName(path) + ".*") : new string[0])
                return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            return null;
        }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }
    public static class Debug
    {
        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine((type == LogType.Log ? "" : type + ": ") + text);
        }
        /// <summary>False: the host runs the game as the release build that a player's device has.</summary>
        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        /// <summary>The exception with the game's own frames, as the engine's console shows it.</summary>
        public static void LogException(Exception e)
        {
            Write(LogType.Exception, e.GetType().FullName + ": " + e.Message + "\n" + string.Join("\n", (e.StackTrace ?? "").Split('\n').Where(l => !l.Contains("System.Reflection") && !l.Contains("InvokeStub")).Select(l => l.TrimEnd())));
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction { public abstract bool keepWaiting { get; } }
    public class WaitForSecondsRealtime : CustomYieldInstruction { float m_Until; public WaitForSecondsRealtime(float time) { m_Until = Time.realtimeSinceStartup + time; } public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_Until; } } }
    /// <summary>A scene load in progress: it stops at 0.9 until activation is allowed, then the scene loads in the next frame.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal string m_Scene;
        internal bool m_Done;
        public bool isDone { get { return m_Done; } }
        public float progress { get { return m_Done ? 1f : 0.9f; } }
        public bool allowSceneActivation { get; set; } = true;
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
        public void AddField(string name, string value) { m_Fields.Add(new KeyValuePair<string, string>(name, value)); }
        public void AddField(string name, int value) { AddField(name, value.ToString()); }
    }

    /// <summary>A real HTTP request; an unreachable host ends as an error, the way the device would see it.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<HttpResponseMessage> m_Task;
        string m_Text;
        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            try
            {
                m_Task = form == null ? s_Client.GetAsync(url) : s_Client.PostAsync(url, new FormUrlEncodedContent(form.m_Fields));
            }
            catch (Exception e) { error = e.Message; }
        }
        public string url { get; private set; }
        public string error { get; private set; }
        public bool isDone
        {
            get
            {
                if (m_Task == null || !m_Task.IsCompleted) return m_Task == null;
                if (error == null && m_Text == null)
                {
                    if (m_Task.IsFaulted || m_Task.IsCanceled) error = m_Task.Exception != null ? m_Task.Exception.GetBaseException().Message : "Request timeout";
                    else if (!m_Task.Result.IsSuccessStatusCode) error = (int)m_Task.Result.StatusCode + " " + m_Task.Result.ReasonPhrase;
                    else m_Text = m_Task.Result.Content.ReadAsStringAsync().Result;
                }
                return true;
            }
        }
        public string text { get { return isDone && m_Text != null ? m_Text : ""; } }
        public override bool keepWaiting { get { return !isDone; } }
        public void Dispose() { }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Method)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// These attributes drop their arguments, unlike Unity, whose RangeAttribute keeps min and max
    /// as fields and whose HeaderAttribute keeps its header.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
}
