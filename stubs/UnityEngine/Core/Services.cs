// Stand-in for UnityEngine's static services: Time, Debug, Application, SceneManager, Resources,
// PlayerPrefs, JsonUtility, Screen, Cursor, RenderSettings, SystemInfo and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        private static float scale = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static double timeAsDouble { get; private set; }
        public static double unscaledTimeAsDouble { get; private set; }
        public static float time => (float)timeAsDouble;
        public static int frameCount { get; private set; }
        public static float timeScale
        {
            get => scale;
            set { if (value < 0) throw new ArgumentException("Time.timeScale can't be negative"); scale = value; }
        }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = EngineLoop.FrameTime;
            deltaTime = unscaledDeltaTime * scale;
            timeAsDouble += deltaTime;
            unscaledTimeAsDouble += unscaledDeltaTime;
        }

        internal static void Reset()
        {
            scale = 1f; deltaTime = unscaledDeltaTime = 0; timeAsDouble = unscaledTimeAsDouble = 0; frameCount = 0;
            fixedDeltaTime = 0.02f;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) => EngineLoop.Print("[log] " + message);
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => EngineLoop.Print("[warning] " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => EngineLoop.Print("[error] " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => EngineLoop.LogException(exception);
    }

    public enum RuntimePlatform
    {
        OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android,
        LinuxPlayer, LinuxEditor, WebGLPlayer, PS4, XboxOne, Switch
    }

    public static class Application
    {
        /// <summary>Set by the host (--platform); Unity's own is read-only.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        public static bool isConsolePlatform => platform == RuntimePlatform.PS4 || platform == RuntimePlatform.XboxOne || platform == RuntimePlatform.Switch;
        /// <summary>
        /// Always false here. Unity's reports true when the code runs inside the editor.
        /// </summary>
        public static bool isEditor => false;
        /// <summary>Set by the host (--data); the folder is made when first read.</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataFolder); return dataFolder; }
            set => dataFolder = value;
        }
        private static string dataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game-host");
        /// <summary>
        /// This gives the host's base folder with any trailing slash removed. Unity's points at the
        /// project's Assets folder in the editor, or at the player's data folder in a build.
        /// </summary>
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static void Quit() { EngineLoop.Print("[quit]"); EngineLoop.QuitRequested = true; }
        /// <summary>
        /// The exit code is dropped here. Unity passes it on as the process exit code on platforms
        /// that support one.
        /// </summary>
        public static void Quit(int exitCode) => Quit();
        public static void OpenURL(string url) => EngineLoop.Print("[url] " + url);
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        /// <summary>Lets the host hand out a prefab (or other asset) under a Resources path; it outlives scene loads.</summary>
        public static void Register(string path, Object asset)
        {
            registered[path] = asset;
            if (asset is GameObject go) Object.DontDestroyOnLoad(go);
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            if (registered.TryGetValue(path, out Object asset) && type.IsInstanceOfType(asset)) return asset;
            // Apart from registered assets, only TextAssets are found here, read from embedded
            // resources named "Resources/" plus the path. Unity loads any asset type from its
            // Resources folders.
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                using Stream s = a.GetManifestResourceStream("Resources/" + path);
                if (s == null) continue;
                using var reader = new StreamReader(s);
                return new TextAsset(reader.ReadToEnd()) { name = Path.GetFileName(path) };
            }
            return null;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;
        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        private static Dictionary<string, object> Values => values ??= File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) : new Dictionary<string, object>();
        internal static void Reset() => values = null;

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        /// <summary>
        /// Every setter and DeleteKey calls this, so the whole JSON file is rewritten at once.
        /// Unity keeps changes in memory until Save or a normal quit.
        /// </summary>
        public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values));
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static void SetInt(string key, int value) { Values[key] = (long)value; Save(); }
        public static void SetFloat(string key, float value) { Values[key] = (double)value; Save(); }
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is long l ? (int)l : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is double d ? (float)d : defaultValue;
    }

    public static class JsonUtility
    {
        // Unity writes public and [SerializeField] fields, never properties.
        private class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var fields = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    fields.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))));
                return fields;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        { ContractResolver = new FieldResolver(), ObjectCreationHandling = ObjectCreationHandling.Replace, ReferenceLoopHandling = ReferenceLoopHandling.Ignore };

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default : JsonConvert.DeserializeObject<T>(json, settings);
        public static object FromJson(string json, Type type) => string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject(json, type, settings);
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            JsonConvert.PopulateObject(json, objectToOverwrite, settings);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are settable here, with a fixed default of 1920 by 1080. Unity's width and height
        /// are read-only and report the current window or screen.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public enum CursorLockMode { None, Locked, Confined }
    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
        public static Texture2D texture { get; private set; }
        /// <summary>
        /// Only the texture is kept. The hotspot and mode are ignored, unlike Unity, which uses
        /// them when it draws the cursor.
        /// </summary>
        public static void SetCursor(Texture2D tex, Vector2 hotspot, CursorMode mode) => texture = tex;
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
        public static bool fog { get; set; }
        public static float fogDensity { get; set; } = 0.01f;
        public static Color fogColor { get; set; } = Color.gray;
        public static Color ambientLight { get; set; } = Color.gray;
        public static Color ambientSkyColor { get => ambientLight; set => ambientLight = value; }
        public static Color ambientEquatorColor { get; set; } = Color.gray;
        public static Color ambientGroundColor { get; set; } = Color.gray;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The machine name is returned here, and more than one machine can share it. Unity returns
        /// an identifier it generates for the device.
        /// </summary>
        public static string deviceUniqueIdentifier => Environment.MachineName;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    /// <summary>
    /// Neither constructor keeps its types, so adding a component does not add the required ones
    /// here. Unity adds them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } public RequireComponent(Type a, Type b) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteAlways : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }
    public class PropertyAttribute : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string sceneName;
        public string name => sceneName;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { sceneName = EngineLoop.activeScene };

        /// <summary>Takes effect at the start of the next frame, as in Unity.</summary>
        public static void LoadScene(string sceneName)
        {
            if (!EngineLoop.scenes.ContainsKey(sceneName))
            {
                Debug.LogError("no scene named " + sceneName);
                return;
            }
            EngineLoop.pendingScene = sceneName;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            bool known = EngineLoop.scenes.ContainsKey(sceneName);
            LoadScene(sceneName);
            if (!known) return null;
            var op = new AsyncOperation { finished = () => false };
            EngineLoop.pendingLoads.Add(op);
            return op;
        }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
