// Stands in for the phone itself: the app package installed on it (resources, manifest), its data folder,
// the main looper, the Wi-Fi network, the fingerprint sensor, the screen lock and the URLs handed to other
// apps. The device program (stubs/AndroidDevice) sets it up and drives it; the Android classes read it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android.OS;

namespace Android.StandIn
{
    public static class Phone
    {
        public static AppPackage Package { get; private set; }
        public static string DataFolder { get; private set; }
        public static Looper MainLooper => Looper.MainLooper;
        public static App.Application Application { get; internal set; }
        public static ActivityManager Activities { get; private set; }

        /// <summary>The phone's language: German (Germany), as Java.Util.Locale.Default.</summary>
        public static CultureInfo Language { get; } = new CultureInfo("de-DE");

        public static bool IsOnline { get; private set; } = true;
        public static bool FingerprintHardware { get; set; }
        public static bool FingerprintEnrolled { get; set; }
        public static bool JobDriverAvailable { get; set; } = true;
        public static List<string> OpenedUrls { get; } = new List<string>();
        public static List<Exception> Crashes { get; } = new List<Exception>();

        internal static event Action<bool> NetworkChanged;
        internal static event Action<bool> FingerprintTouched;

        /// <summary>A new phone: online, no fingerprint sensor, a job driver, no jobs, no URLs handed on yet.</summary>
        public static void Unbox()
        {
            IsOnline = true;
            FingerprintHardware = FingerprintEnrolled = false;
            JobDriverAvailable = true;
            Jobs.Clear();
            lock (OpenedUrls) OpenedUrls.Clear();
        }

        /// <summary>Starts a new process of the installed app: a fresh main looper and activity manager.</summary>
        public static void StartProcess(AppPackage package, string dataFolder)
        {
            Package = package;
            DataFolder = dataFolder;
            Directory.CreateDirectory(dataFolder);
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = Language;
            NetworkChanged = null;
            FingerprintTouched = null;
            Crashes.Clear();
            var looper = Looper.PrepareMainLooper();
            looper.UncaughtException += e => { lock (Crashes) Crashes.Add(e); };
            Activities = new ActivityManager();
        }

        public static void EndProcess()
        {
            NetworkChanged = null;
            FingerprintTouched = null;
            Looper.MainLooper?.Quit();
            Activities = null;
            Application = null;
        }

        public static void SetOnline(bool online)
        {
            if (IsOnline == online) return;
            IsOnline = online;
            NetworkChanged?.Invoke(online);
        }

        /// <summary>A finger on the sensor: recognised or not.</summary>
        public static bool TouchFingerprint(bool recognised)
        {
            if (FingerprintTouched == null) return false;
            FingerprintTouched(recognised);
            return true;
        }

        public static void RunOnMainThread(Action action)
        {
            if (MainLooper.IsCurrentThread) action();
            else new Handler(MainLooper).Post(action);
        }
    }

    /// <summary>The installed app: its Resource classes, Resources/values/*.xml, layouts and manifest.</summary>
    public sealed class AppPackage
    {
        static readonly Dictionary<string, string> ResourceClassNames = new Dictionary<string, string>
        {
            ["string"] = "String", ["id"] = "Id", ["layout"] = "Layout", ["drawable"] = "Drawable", ["color"] = "Color",
            ["style"] = "Style", ["integer"] = "Integer", ["menu"] = "Menu", ["dimen"] = "Dimension"
        };

        readonly Type _resourceClass;
        readonly string _resourcesFolder;
        readonly Dictionary<int, (string Type, string Name)> _names = new Dictionary<int, (string, string)>();
        readonly Dictionary<string, Dictionary<string, string>> _values = new Dictionary<string, Dictionary<string, string>>();

        public AppPackage(Assembly appAssembly, string resourcesFolder, string manifestPath)
        {
            var application = appAssembly.GetTypes().First(t => t.GetCustomAttribute<App.ApplicationAttribute>() != null);
            ApplicationType = application;
            _resourceClass = appAssembly.GetType(application.Namespace + ".Resource");
            _resourcesFolder = resourcesFolder;
            Assembly = appAssembly;

            var manifest = XDocument.Load(manifestPath).Root;
            XNamespace android = "http://schemas.android.com/apk/res/android";
            PackageName = (string)manifest.Attribute("package");
            VersionName = (string)manifest.Attribute(android + "versionName");
            VersionCode = (int?)manifest.Attribute(android + "versionCode") ?? 0;

            foreach (var (type, className) in ResourceClassNames)
            {
                var nested = _resourceClass.GetNestedType(className);
                if (nested == null) continue;
                foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                    _names[(int)field.GetValue(null)] = (type, field.Name);
            }

            // Only Resources/values is read, not qualified folders such as values-de, so the
            // German phone still gets the default values, where Android would pick the locale's
            // folder.
            foreach (var file in Directory.GetFiles(Path.Combine(resourcesFolder, "values"), "*.xml"))
            {
                foreach (var element in XDocument.Load(file).Root.Elements())
                {
                    string type = element.Name.LocalName == "item" ? (string)element.Attribute("type") : element.Name.LocalName;
                    if (!_values.TryGetValue(type, out var values)) _values[type] = values = new Dictionary<string, string>();
                    values[(string)element.Attribute("name")] = type == "string" ? Unescape(element.Value) : element.Value.Trim();
                }
            }
        }

        public Assembly Assembly { get; }
        public Type ApplicationType { get; }
        public string PackageName { get; }
        public string VersionName { get; }
        public int VersionCode { get; }

        public int GetIdentifier(string name, string type)
        {
            // Types outside the nine in ResourceClassNames, such as plurals or raw, give 0 here,
            // though Android's GetIdentifier would find them.
            if (!ResourceClassNames.TryGetValue(type, out var className)) return 0;
            var field = _resourceClass.GetNestedType(className)?.GetField(name, BindingFlags.Public | BindingFlags.Static);
            return field == null ? 0 : (int)field.GetValue(null);
        }

        public string NameOf(int id) => _names.TryGetValue(id, out var entry) ? entry.Name : null;

        public string TypeOf(int id) => _names.TryGetValue(id, out var entry) ? entry.Type : null;

        public string Value(string type, string name)
            => _values.TryGetValue(type, out var values) && values.TryGetValue(name, out var value) ? value : null;

        /// <summary>Resolves "@string/x", "@color/x", "@integer/x" references; other text stands as it is.</summary>
        public string Resolve(string text)
        {
            var match = text == null ? null : Regex.Match(text, @"^@(\w+)/(\w+)$");
            if (match == null || !match.Success || match.Groups[1].Value == "id" || match.Groups[1].Value == "layout" || match.Groups[1].Value == "drawable") return text;
            // The value found is not resolved again, so a color defined as another @color
            // reference comes back as that reference text, where Android follows the chain.
            return Value(match.Groups[1].Value, match.Groups[2].Value) ?? text;
        }

        public string LayoutFile(int layoutId)
        {
            string name = NameOf(layoutId) ?? throw new InvalidOperationException("No layout with id " + layoutId);
            return new[] { ".xml", ".axml" }.Select(ext => Path.Combine(_resourcesFolder, "layout", name + ext)).FirstOrDefault(File.Exists)
                   ?? throw new FileNotFoundException("Layout " + name + " is missing from Resources/layout");
        }

        static string Unescape(string text)
        {
            text = text.Trim();
            if (text.Length >= 2 && text[0] == '"' && text[^1] == '"') text = text.Substring(1, text.Length - 2);
            return Regex.Replace(text, @"\\(.)", m => m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value == "t" ? "\t" : m.Groups[1].Value);
        }
    }
}
