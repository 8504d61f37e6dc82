// Stand-in for the Unity engine (UnityEngine): application, settings, logging, saved prefs, resources, web requests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public class HideInInspector : Attribute { }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer, IPhonePlayer, Android }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian,
        Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish,
        Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        private static NetworkReachability? reachability;

        /// <summary>
        /// isEditor is always false and productName and bundleIdentifier are fixed strings here,
        /// where Unity reports the real editor state and the project's settings.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static string productName { get { return "Game"; } }
        public static string bundleIdentifier { get { return "com.example.game"; } }

        public static RuntimePlatform platform
        {
            // Only the desktop players can come back from this stub; Unity also reports
            // IPhonePlayer or Android on those devices.
            get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
        }

        // The machine's network state, unless a test sets it.
        public static NetworkReachability internetReachability
        {
            get { return reachability ?? (NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable); }
            // In Unity this property is read-only; this stub's setter lets a test force a
            // reachability.
            set { reachability = value; }
        }

        // The current culture's language.
        public static SystemLanguage systemLanguage
        {
            get
            {
                string language = new CultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName).EnglishName;
                return Enum.TryParse(language, out SystemLanguage result) ? result : SystemLanguage.Unknown;
            }
        }

        /// <summary>
        /// Quit only sets a flag that the host reads, where Unity closes the player.
        /// </summary>
        public static void Quit() { PlayerHost.quit = true; }
    }

    public static class QualitySettings
    {
        private static int level;
        /// <summary>
        /// The names are a fixed, settable list in this stub, where Unity's are read-only and come
        /// from the project's quality settings.
        /// </summary>
        public static string[] names { get; set; } = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = index; }
    }

    // The machine's memory (MB) and cores, unless a test sets them.
    public static class SystemInfo
    {
        public static int systemMemorySize { get; set; } = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);
        public static int processorCount { get; set; } = Environment.ProcessorCount;
    }

    // Kept in a file beside the assembly, so a value outlives a launch.
    public static class PlayerPrefs
    {
        /// <summary>
        /// Each SetInt, SetString and DeleteAll writes this file at once, where Unity writes its
        /// prefs on Save or when the player quits.
        /// </summary>
        private static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.prefs");
        private static readonly Dictionary<string, string> values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue("int:" + key, out string v) ? int.Parse(v) : defaultValue; }
        public static void SetInt(string key, int value) { Set("int:" + key, value.ToString()); }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue("string:" + key, out string v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Set("string:" + key, value); }
        public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(values)); }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        private static void Set(string key, string value)
        {
            values[key] = value;
            Save();
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    // Reads the Resources folder copied beside the assembly: text files, and prefabs in this stand-in's
    // JSON form {"name", "components": {type: {field: value}}, "children": [...]}, where a string for a
    // component field names the child whose component it binds. A prefab is no part of the scene.
    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static T Load<T>(string path) where T : Object
        {
            string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
            if (file == null)
                return null;
            if (typeof(T) == typeof(TextAsset))
                return new TextAsset(File.ReadAllText(file)) as T;
            if (!prefabs.TryGetValue(file, out GameObject root))
            {
                var binds = new List<(Component, JsonProperty)>();
                prefabs[file] = root = Build(JsonDocument.Parse(File.ReadAllText(file)).RootElement, null, binds);
                foreach (var (component, field) in binds)
                {
                    var info = component.GetType().GetField(field.Name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                    object value = typeof(Component).IsAssignableFrom(info.FieldType)
                        ? root.Tree().First(g => g.name == field.Value.GetString()).GetComponent(info.FieldType)
                        : field.Value.Deserialize(info.FieldType);
                    info.SetValue(component, value);
                }
            }
            return root as T ?? root.GetComponent<T>();
        }

        private static GameObject Build(JsonElement element, Transform parent, List<(Component, JsonProperty)> binds)
        {
            var go = new GameObject(element.GetProperty("name").GetString(), false);
            go.transform.SetParent(parent);
            if (element.TryGetProperty("components", out JsonElement components))
                foreach (var component in components.EnumerateObject())
                {
                    Type type = typeof(Object).Assembly.GetTypes().First(t => t.Name == component.Name || t.FullName == component.Name);
                    Component added = go.GetComponent(type) ?? go.AddComponent(type);
                    binds.AddRange(component.Value.EnumerateObject().Select(field => (added, field)));
                }
            if (element.TryGetProperty("children", out JsonElement children))
                foreach (var child in children.EnumerateArray())
                    Build(child, go.transform, binds);
            return go;
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    // A real HTTP POST of the form's fields; a coroutine that yields it waits until it is done.
    public class WWW
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly Task request;

        public WWW(string url, WWWForm form)
        {
            request = Task.Run(async () =>
            {
                try
                {
                    var response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                    text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
            });
        }

        public bool isDone { get { return request.IsCompleted; } }
        public string error { get; private set; }
        public string text { get; private set; }
    }

    // There is no Game Center here: sign-in always answers false.
    public static class Social
    {
        public static ILocalUser localUser { get; } = new LocalUser();

        private class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback) { callback(false); }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}
