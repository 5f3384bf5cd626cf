// Stand-in for the Unity engine: attributes, Debug, Application, Screen, PlayerPrefs, JsonUtility, Resources,
// scene management and IMGUI.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }


    public static class Debug
    {
        /// <summary>
        /// Fixed at true in this stub, whereas Unity gives true only in the editor and in
        /// development builds and false in a release player.
        /// </summary>
        public static bool isDebugBuild => true;
        public static void Log(object message) => Console.WriteLine(message);
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Log("Warning: " + message);
        public static void LogError(object message) => Log("Error: " + message);
        public static void LogException(Exception e) => Log("Exception: " + e);
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Arabic = 1, Chinese = 6, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Korean = 23, Portuguese = 28, Russian = 30, Spanish = 34, Turkish = 37, Unknown = 42 }

    public static class Application
    {
        /// <summary>
        /// Fixed at Android in this stub, whatever the host runs on, while Unity reports the
        /// platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>
        /// Settable here with fixed defaults, whereas Unity's version, systemLanguage and
        /// internetReachability are read-only and come from the build settings and the device.
        /// </summary>
        public static string version { get; set; } = "1.0";
        public static int targetFrameRate { get; set; } = -1;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>
        /// Records and prints the URL instead of opening it, as Unity does through the system.
        /// </summary>
        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Console.WriteLine("[Application] OpenURL " + url);
        }

        /// <summary>
        /// Only prints, whereas Unity closes the player.
        /// </summary>
        public static void Quit() => Console.WriteLine("[Application] Quit");
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// Settable with a fixed 1920 by 1080 default, whereas Unity's width and height are
        /// read-only and give the real screen or window size.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    /// <summary>In memory; the host loads and saves them in a file of its working folder.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> _values = new Dictionary<string, object>();

        /// <summary>Where Save writes and Load reads (set by the host; none in tests).</summary>
        public static string FilePath { get; set; }

        public static void SetInt(string key, int value) => _values[key] = value;
        public static void SetFloat(string key, float value) => _values[key] = value;
        public static void SetString(string key, string value) => _values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => _values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => _values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => _values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => _values.ContainsKey(key);
        public static void DeleteAll() => _values.Clear();

        public static void Save()
        {
            // Without a FilePath nothing is written, while Unity's Save always writes to its
            // platform storage.
            if (FilePath == null) return;
            var typed = _values.ToDictionary(p => p.Key, p => new[] { p.Value is int ? "i" : p.Value is float ? "f" : "s", Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture) });
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(typed, Formatting.Indented));
        }

        public static void Load()
        {
            _values.Clear();
            if (FilePath == null || !File.Exists(FilePath)) return;
            var typed = JsonConvert.DeserializeObject<Dictionary<string, string[]>>(File.ReadAllText(FilePath));
            var inv = System.Globalization.CultureInfo.InvariantCulture;
            foreach (var p in typed)
                _values[p.Key] = p.Value[0] == "i" ? int.Parse(p.Value[1], inv) : p.Value[0] == "f" ? float.Parse(p.Value[1], inv) : (object)p.Value[1];
        }

        internal static void Reset()
        {
            _values.Clear();
            FilePath = null;
        }
    }

    /// <summary>Hands on to Newtonsoft.Json with Unity's rules: public and [SerializeField] fields.</summary>
    public static class JsonUtility
    {
        private sealed class UnityFieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
                objectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => Cloner.IsSerialized(f) && IsUnityType(f.FieldType)).Cast<MemberInfo>().ToList();

            /// <summary>Unity serializes no system structs or classes (DateTime, dictionaries) besides lists.</summary>
            private static bool IsUnityType(Type t)
            {
                if (t.IsArray) return IsUnityType(t.GetElementType());
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsUnityType(t.GetGenericArguments()[0]);
                return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.Namespace == null || !t.Namespace.StartsWith("System");
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                p.ValueProvider = new NeverNull(p.ValueProvider, p.PropertyType);
                return p;
            }
        }

        /// <summary>Unity's serializer has no nulls: a null string, list, array or serializable object reads as empty.</summary>
        private sealed class NeverNull : IValueProvider
        {
            private readonly IValueProvider _inner;
            private readonly Type _type;
            public NeverNull(IValueProvider inner, Type type) { _inner = inner; _type = type; }
            public void SetValue(object target, object value) => _inner.SetValue(target, value);
            public object GetValue(object target) => _inner.GetValue(target) ?? Empty(_type);
        }

        private static object Empty(Type type)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (typeof(Object).IsAssignableFrom(type) || type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
            return type.IsSerializable || typeof(System.Collections.IList).IsAssignableFrom(type) ? Activator.CreateInstance(type) : null;
        }

        /// <summary>Fields missing from the text are filled as Unity's serializer leaves them: empty, not null.</summary>
        private static T FillMissing<T>(T obj)
        {
            if (obj == null) return obj;
            foreach (var f in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(Cloner.IsSerialized))
                if (f.GetValue(obj) == null && !f.FieldType.IsValueType) f.SetValue(obj, Empty(f.FieldType));
            return obj;
        }

        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldsResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj, bool prettyPrint = false) =>
            JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, Settings);

        public static T FromJson<T>(string json) => FillMissing(JsonConvert.DeserializeObject<T>(json, Settings));
        public static object FromJson(string json, Type type) => FillMissing(JsonConvert.DeserializeObject(json, type, Settings));
    }

    /// <summary>Text assets come from the output's Resources folder; prefabs from the host's list.</summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> Registered = new Dictionary<string, Object>();

        public static void Register(string path, Object asset) => Registered[path] = asset;

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            if (Registered.TryGetValue(path, out var asset) && type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject prefab && typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
                var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                if (file != null) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            // These three give a placeholder for any path in this stub, while Unity's
            // Resources.Load returns null when no asset exists at the path.
            if (type == typeof(AudioClip)) return new AudioClip(Path.GetFileName(path));
            if (type == typeof(Sprite)) return new Sprite { name = Path.GetFileName(path) };
            if (typeof(Texture).IsAssignableFrom(type)) return new Texture2D(1, 1) { name = Path.GetFileName(path) };
            return null;
        }

        internal static void Reset() => Registered.Clear();
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyle
    {
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
    }

    public class GUISkin
    {
        private readonly Dictionary<string, GUIStyle> _styles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);
        public GUIStyle GetStyle(string styleName) => _styles.TryGetValue(styleName, out var s) ? s : _styles[styleName] = new GUIStyle();
    }

    /// <summary>
    /// IMGUI: nothing is drawn; a Button returns true when the host pressed its label. Each pass prints the
    /// texts and [buttons] it drew that the pass before did not (digits aside, so counters don't repeat).
    /// </summary>
    public static class GUI
    {
        internal static string PressedLabel;
        private static List<string> _drawn = new List<string>(), _before = new List<string>();
        public static GUISkin skin { get; } = new GUISkin();

        /// <summary>Labels match with their line breaks read as spaces.</summary>
        public static string Normalize(string label) => string.Join(" ", (label ?? "").Split(new[] { ' ', '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries));

        /// <summary>
        /// Nothing is drawn and the style is ignored; this returns true only for a label the host
        /// pressed, unlike Unity, which returns true when the user clicks the drawn button.
        /// </summary>
        public static bool Button(Rect position, string text, GUIStyle style) => Pressed(text);

        private static bool Pressed(string text)
        {
            text = "[" + Normalize(text) + "]";
            _drawn.Add(text);
            // Of the buttons sharing a label, the last one drawn in the pass before takes the press.
            if (PressedLabel == null || text != "[" + Normalize(PressedLabel) + "]" || _drawn.Count(t => t == text) < _before.Count(t => t == text)) return false;
            PressedLabel = null;
            return true;
        }

        private static void Draw(string text) =>
            _drawn.AddRange(System.Text.RegularExpressions.Regex.Replace(text ?? "", "<[^>]*>", "").Split('\n').Where(l => l.Trim() != ""));

        private static string Key(string text) => text.StartsWith("[") ? text : new string(text.Where(c => !char.IsDigit(c)).ToArray());

        /// <summary>Ends a pass (the engine calls it after every OnGUI).</summary>
        internal static void EndPass()
        {
            PressedLabel = null;
            var before = _before.Select(Key).ToHashSet();
            var shown = _drawn.Where(t => !before.Contains(Key(t))).Distinct().ToList();
            if (shown.Count > 0) Console.WriteLine("[GUI] " + string.Join(" | ", shown));
            _before = _drawn;
            _drawn = new List<string>();
        }

        public static void Box(Rect position, string text, GUIStyle style) => Draw(text);
        /// <summary>
        /// Empty body that draws nothing, whereas Unity draws the texture in the rectangle.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal static readonly Scene DontDestroy = new Scene { name = "DontDestroyOnLoad", buildIndex = -1 };
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }

        public GameObject[] GetRootGameObjects()
        {
            var self = this;
            return Engine.Objects.Where(g => !g.Destroyed && g.transform.parent == null && g.scene.name == self.name).ToArray();
        }

        /// <summary>
        /// Scenes compare by name only here, while Unity compares its internal scene handle.
        /// </summary>
        public static bool operator ==(Scene a, Scene b) => a.name == b.name;
        public static bool operator !=(Scene a, Scene b) => a.name != b.name;
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => name?.GetHashCode() ?? 0;
    }

    /// <summary>
    /// Loading a scene (at the end of the frame) ends the old scene's objects, except DontDestroyOnLoad ones,
    /// and asks the host's builder for the new one; sceneLoaded is raised before the new objects' Awake.
    /// </summary>
    public static class SceneManager
    {
        /// <summary>Scene builders by scene name, filled by the host.</summary>
        public static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        /// <summary>Scene names by build index.</summary>
        public static readonly List<string> BuildOrder = new List<string>();

        private static Scene _active = new Scene { name = "", buildIndex = -1 };
        private static string _pending;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => _active;

        /// <summary>
        /// The mode is ignored, so an Additive load unloads the old scene as Single does, unlike
        /// Unity, which keeps the loaded scenes and adds the new one.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!Builders.ContainsKey(sceneName))
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            _pending = sceneName;
        }

        public static void LoadScene(int sceneBuildIndex) => LoadScene(BuildOrder[sceneBuildIndex]);

        internal static void ProcessPending()
        {
            if (_pending == null) return;
            var sceneName = _pending;
            _pending = null;
            Load(sceneName);
        }

        /// <summary>Loads a scene at once (the host's first scene).</summary>
        public static void Load(string sceneName)
        {
            foreach (var root in Engine.Objects.Where(g => !g.Destroyed && g.transform.parent == null && !g.DontDestroy).ToList())
                Engine.DestroyNow(root);
            _active = new Scene { name = sceneName, buildIndex = BuildOrder.IndexOf(sceneName) };
            Console.WriteLine($"[Scene] {sceneName} loaded at {Time.time:F2} s");
            using (Engine.DeferScope())
            {
                Builders[sceneName]();
                sceneLoaded?.Invoke(_active, LoadSceneMode.Single);
            }
        }

        internal static void Reset()
        {
            sceneLoaded = null;
            _active = new Scene { name = "", buildIndex = -1 };
            _pending = null;
            Builders.Clear();
            BuildOrder.Clear();
        }
    }
}
