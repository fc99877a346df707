// Stands in for Android.Content (+ .PM, .Res): contexts, intents, shared preferences kept in a file under the
// device's data folder, the package manager reading the manifest, and resources read from the app's
// Resource classes and Resources/values/*.xml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Android.Content.PM;
using Android.Content.Res;
using Android.StandIn;

namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0
    }

    public abstract class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity";
        public const string LayoutInflaterService = "layout_inflater";
        public const string KeyguardService = "keyguard";
        public const string InputMethodService = "input_method";

        public virtual Resources Resources => Resources.Instance;
        public virtual string PackageName => Phone.Package.PackageName;
        public virtual PackageManager PackageManager => new PackageManager();
        public virtual Context ApplicationContext => Phone.Application;
        public virtual Java.IO.File FilesDir => new Java.IO.File(Path.Combine(Phone.DataFolder, "files"));

        public virtual object GetSystemService(string name)
        {
            switch (name)
            {
                case ConnectivityService: return new Net.ConnectivityManager();
                case LayoutInflaterService: return Views.LayoutInflater.From(this);
                case KeyguardService: return new App.KeyguardManager();
                case InputMethodService: return new Views.InputMethods.InputMethodManager();
                default: return null;
            }
        }

        public virtual void StartActivity(Intent intent)
        {
            Phone.Activities.StartActivity(intent, this as App.Activity);
        }

        public string GetString(int resId) => Resources.GetString(resId);

        /// <summary>
        /// The mode argument is ignored, and each call builds a new SharedPreferences over the
        /// file, so every getter rereads the JSON from disk. Android instead hands back one cached
        /// instance per name.
        /// </summary>
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Open(name);
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper()
        {
        }

        public ContextWrapper(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
        {
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000,
        ClearTop = 0x04000000,
        SingleTop = 0x20000000,
        NoHistory = 0x40000000,
        ClearTask = 0x00008000
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";

        readonly Dictionary<string, string> _extras = new Dictionary<string, string>();

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Type Component { get; }
        public string Action { get; }
        public Android.Net.Uri Data { get; }
        public ActivityFlags Flags { get; private set; }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            _extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name) => _extras.TryGetValue(name, out var value) ? value : null;
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public interface IDialogInterface
    {
        void Dismiss();
        void Cancel();
    }

    public interface ISharedPreferences
    {
        bool Contains(string key);
        string GetString(string key, string defValue);
        bool GetBoolean(string key, bool defValue);
        int GetInt(string key, int defValue);
        ICollection<string> GetStringSet(string key, ICollection<string> defValues);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values);
        ISharedPreferencesEditor Remove(string key);
        bool Commit();
        void Apply();
    }

    /// <summary>Preferences kept as JSON in &lt;data&gt;/shared_prefs/&lt;name&gt;.json, so they outlive the app's process.</summary>
    sealed class SharedPreferences : ISharedPreferences
    {
        static readonly object FileLock = new object();
        readonly string _path;

        SharedPreferences(string name)
        {
            _path = Path.Combine(Phone.DataFolder, "shared_prefs", name + ".json");
        }

        public static SharedPreferences Open(string name) => new SharedPreferences(name);

        Dictionary<string, JsonElement> Read()
        {
            lock (FileLock)
            {
                return File.Exists(_path)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(_path))
                    : new Dictionary<string, JsonElement>();
            }
        }

        public bool Contains(string key) => Read().ContainsKey(key);

        /// <summary>
        /// A key that holds another type gives defValue in these getters, whereas Android's getters
        /// throw ClassCastException.
        /// </summary>
        public string GetString(string key, string defValue)
            => Read().TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defValue;

        public bool GetBoolean(string key, bool defValue)
            => Read().TryGetValue(key, out var v) && (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False) ? v.GetBoolean() : defValue;

        public int GetInt(string key, int defValue)
            => Read().TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defValue;

        public ICollection<string> GetStringSet(string key, ICollection<string> defValues)
            => Read().TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Array ? v.EnumerateArray().Select(e => e.GetString()).ToList() : defValues;

        public ISharedPreferencesEditor Edit() => new Editor(this);

        sealed class Editor : ISharedPreferencesEditor
        {
            readonly SharedPreferences _preferences;
            readonly List<Action<Dictionary<string, JsonElement>>> _changes = new List<Action<Dictionary<string, JsonElement>>>();

            public Editor(SharedPreferences preferences)
            {
                _preferences = preferences;
            }

            ISharedPreferencesEditor Put(string key, object value)
            {
                var element = JsonSerializer.SerializeToElement(value);
                _changes.Add(values => values[key] = element);
                return this;
            }

            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
            public ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values) => Put(key, values.Distinct().ToList());

            public ISharedPreferencesEditor Remove(string key)
            {
                _changes.Add(values => values.Remove(key));
                return this;
            }

            public bool Commit()
            {
                lock (FileLock)
                {
                    var values = _preferences.Read();
                    _changes.ForEach(change => change(values));
                    Directory.CreateDirectory(Path.GetDirectoryName(_preferences._path));
                    File.WriteAllText(_preferences._path, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
                }
                _changes.Clear();
                return true;
            }

            /// <summary>
            /// Apply writes the file at once, just as Commit does. Android's apply updates the
            /// values in memory at once and writes to disk in the background.
            /// </summary>
            public void Apply() => Commit();
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum PackageInfoFlags
    {
        Signatures = 0x40
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Portrait = 1
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; internal set; }
        public string VersionName { get; internal set; }
        public int VersionCode { get; internal set; }
    }

    /// <summary>Answers from the app's AndroidManifest.xml.</summary>
    public class PackageManager : Java.Lang.Object
    {
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            var package = Phone.Package;
            // An unknown package throws InvalidOperationException here, unlike Android, which
            // throws PackageManager.NameNotFoundException. The flags are ignored, so asking for
            // Signatures fills in no signature data.
            if (packageName != package.PackageName) throw new InvalidOperationException("Package not installed: " + packageName);
            return new PackageInfo { PackageName = package.PackageName, VersionName = package.VersionName, VersionCode = package.VersionCode };
        }
    }
}

namespace Android.Content.Res
{
    public class ColorStateList : Java.Lang.Object
    {
        public ColorStateList(int color)
        {
            DefaultColor = color;
        }

        public int DefaultColor { get; }
    }

    /// <summary>The app's resources: ids and names from its Resource classes, values from Resources/values/*.xml.</summary>
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new Resources();

        /// <summary>
        /// defPackage is ignored, and only the app's own package is searched.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage) => Phone.Package.GetIdentifier(name, defType);

        public string GetResourceEntryName(int resid) => Phone.Package.NameOf(resid) ?? throw new NotFoundException("Resource ID #" + resid);

        public string GetString(int id)
            => Phone.Package.Value("string", GetResourceEntryName(id)) ?? throw new NotFoundException("String resource ID #" + id);

        public Android.Graphics.Color GetColor(int id) => new Android.Graphics.Color(ColorValue(id));

        internal int ColorValue(int id)
        {
            string value = Phone.Package.Value("color", GetResourceEntryName(id)) ?? throw new NotFoundException("Color resource ID #" + id);
            return Android.Graphics.Color.ParseColor(value).ToArgb();
        }

        public int GetInteger(int id) => int.Parse(Phone.Package.Value("integer", GetResourceEntryName(id)) ?? throw new NotFoundException("Integer resource ID #" + id));

        /// <summary>Drawables are not rendered on this device: each is a blank placeholder carrying its name.</summary>
        public Android.Graphics.Drawables.Drawable GetDrawable(int id)
            => new Android.Graphics.Drawables.GradientDrawable { Name = GetResourceEntryName(id) };

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }
}
