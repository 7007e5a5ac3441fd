// Stand-in for Android.Content, Android.Content.PM and Android.Content.Res of Mono.Android: contexts, intents,
// receivers, shared preferences (XML files under the device folder), package, permission and resource lookups.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Runtime;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}

namespace Android.Content
{
    public enum FileCreationMode { Private = 0 }

    public abstract class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity";
        public const string LayoutInflaterService = "layout_inflater";
        public const string NotificationService = "notification";
        public const string WindowService = "window";

        protected Context() { }
        protected Context(IntPtr javaReference, JniHandleOwnership transfer) { }

        public virtual Context ApplicationContext => Application.Context;
        public virtual string PackageName => AndroidDevice.Package;
        public virtual PackageManager PackageManager => new PackageManager();
        public virtual ApplicationInfo ApplicationInfo => new ApplicationInfo { PackageName = PackageName };
        public virtual ContentResolver ContentResolver => new ContentResolver();
        public virtual Resources Resources => new Resources();
        public virtual AssetManager Assets => new AssetManager();
        public string GetString(int resId) => Resources.GetString(resId);

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case ConnectivityService: return new Net.ConnectivityManager();
                case LayoutInflaterService: return Views.LayoutInflater.From(this);
                case NotificationService: return new NotificationManager();
                case WindowService: return new Views.WindowManager();
                default: return null;
            }
        }

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
            => SharedPreferences.Open(Path.Combine(AndroidDevice.Folder("shared_prefs"), name + ".xml"));

        public virtual Java.IO.File GetExternalFilesDir(string type)
            => new Java.IO.File(AndroidDevice.Folder(Path.Combine("sdcard", "Android", "data", PackageName, "files", type ?? "")));

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            AndroidDevice.RegisterReceiver(this, receiver, filter);
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver) => AndroidDevice.UnregisterReceiver(receiver);

        /// <summary>Outside an activity a start needs NewTask, as on Android.</summary>
        public virtual void StartActivity(Intent intent)
        {
            if ((intent.Flags & ActivityFlags.NewTask) == 0)
                throw new Java.Lang.RuntimeException("Calling startActivity() from outside of an Activity context requires the FLAG_ACTIVITY_NEW_TASK flag.");
            AndroidDevice.StartActivity(intent, null, -1);
        }

        public virtual ComponentName StartService(Intent service) => AndroidDevice.StartService(service);
        public virtual bool StopService(Intent service) => AndroidDevice.StopService(service);
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper(Context baseContext) { BaseContext = baseContext; }
        protected ContextWrapper() { }
        protected ContextWrapper(IntPtr javaReference, JniHandleOwnership transfer) { }
        public Context BaseContext { get; }
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        GrantWriteUriPermission = 0x2,
        ClearTask = 0x8000,
        ClearTop = 0x4000000,
        NewTask = 0x10000000,
        SingleTop = 0x20000000,
        NoHistory = 0x40000000
    }

    public sealed class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg, string cls) { PackageName = pkg; ClassName = cls; }
        public string PackageName { get; }
        public string ClassName { get; }
        public override string ToString() => PackageName + "/" + ClassName;
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string CategoryDefault = "android.intent.category.DEFAULT";

        public Intent() { }
        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
            Component = new ComponentName(packageContext.PackageName, type.FullName);
        }
        public Intent(string action) { Action = action; }
        public Intent(string action, Net.Uri uri) { Action = action; Data = uri; }

        internal Type ComponentType;
        public ComponentName Component { get; private set; }
        public string Action { get; set; }
        public Net.Uri Data { get; set; }
        public string Type { get; set; }
        public ActivityFlags Flags { get; set; }
        public ICollection<string> Categories { get; } = new List<string>();
        public OS.Bundle Extras { get; } = new OS.Bundle();

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent AddCategory(string category) { Categories.Add(category); return this; }
        public Intent SetDataAndType(Net.Uri data, string type) { Data = data; Type = type; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent PutExtra(string name, string value) { Extras.PutString(name, value); return this; }
        public Intent PutExtra(string name, bool value) { Extras.PutBoolean(name, value); return this; }
        public Intent PutExtras(OS.Bundle extras) { Extras.PutAll(extras); return this; }
        public string GetStringExtra(string name) => Extras.GetString(name);
        public bool GetBooleanExtra(string name, bool defaultValue) => Extras.GetBoolean(name, defaultValue);

        /// <summary>The app's activity that takes the intent, or one of the device's other apps, or null.</summary>
        public ComponentName ResolveActivity(PackageManager pm)
        {
            var type = AndroidDevice.Resolve(this);
            if (type != null) return new ComponentName(AndroidDevice.Package, type.FullName);
            return AndroidDevice.OtherAppsHandle(this) ? new ComponentName("android", Action) : null;
        }

        public override string ToString()
        {
            var parts = new List<string>();
            if (Action != null) parts.Add("act=" + Action);
            if (Categories.Count > 0) parts.Add("cat=[" + string.Join(",", Categories) + "]");
            if (Data != null) parts.Add("dat=" + Data);
            if (Type != null) parts.Add("typ=" + Type);
            if (Component != null) parts.Add("cmp=" + Component);
            if (Extras.Values.Count > 0) parts.Add("extras=" + Extras);
            return "Intent { " + string.Join(" ", parts) + " }";
        }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> _actions = new List<string>();
        public IntentFilter() { }
        public IntentFilter(string action) { AddAction(action); }
        public void AddAction(string action) => _actions.Add(action);
        public bool HasAction(string action) => _actions.Contains(action);
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public interface ISharedPreferences
    {
        ISharedPreferencesEditor Edit();
        string GetString(string key, string defValue);
        bool GetBoolean(string key, bool defValue);
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        bool Commit();
        void Apply();
    }

    /// <summary>One preferences file, kept as Android keeps it: &lt;map&gt; of typed entries.</summary>
    sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferences> Opened = new Dictionary<string, SharedPreferences>();
        readonly string _file;
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        SharedPreferences(string file)
        {
            _file = file;
            if (!File.Exists(file)) return;
            foreach (var e in XDocument.Load(file).Root.Elements())
            {
                var key = (string)e.Attribute("name");
                _values[key] = e.Name.LocalName == "boolean" ? (object)((string)e.Attribute("value") == "true") : e.Value;
            }
        }

        internal static SharedPreferences Open(string file)
        {
            lock (Opened)
            {
                if (!Opened.TryGetValue(file, out var p)) Opened[file] = p = new SharedPreferences(file);
                return p;
            }
        }

        internal static void Reset() { lock (Opened) Opened.Clear(); }

        public ISharedPreferencesEditor Edit() => new Editor(this);
        public string GetString(string key, string defValue) { lock (_values) return _values.TryGetValue(key, out var v) && v is string s ? s : defValue; }
        public bool GetBoolean(string key, bool defValue) { lock (_values) return _values.TryGetValue(key, out var v) && v is bool b ? b : defValue; }

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences _owner;
            readonly Dictionary<string, object> _changes = new Dictionary<string, object>();
            public Editor(SharedPreferences owner) { _owner = owner; }
            public ISharedPreferencesEditor PutString(string key, string value) { _changes[key] = value; return this; }
            public ISharedPreferencesEditor PutBoolean(string key, bool value) { _changes[key] = value; return this; }
            public void Apply() => Commit();

            public bool Commit()
            {
                lock (_owner._values)
                {
                    foreach (var kv in _changes) _owner._values[kv.Key] = kv.Value;
                    var map = new XElement("map", _owner._values.Select(kv => kv.Value is bool b
                        ? new XElement("boolean", new XAttribute("name", kv.Key), new XAttribute("value", b ? "true" : "false"))
                        : new XElement("string", new XAttribute("name", kv.Key), kv.Value)));
                    var temp = _owner._file + ".tmp";
                    new XDocument(map).Save(temp);
                    File.Move(temp, _owner._file, true);
                }
                return true;
            }
        }
    }

    public class ContentResolver : Java.Lang.Object
    {
        public Stream OpenInputStream(Net.Uri uri) => File.OpenRead(LocalPath(uri));
        public string GetType(Net.Uri uri) => Webkit.MimeTypeMap.Singleton.GetMimeTypeFromExtension(Path.GetExtension(LocalPath(uri)).TrimStart('.').ToLowerInvariant());

        /// <summary>file: and plain paths as they are; content: URIs made by FileProvider back to their file.</summary>
        internal static string LocalPath(Net.Uri uri)
        {
            if (uri.Scheme == "content" && uri.Path.StartsWith("/root/")) return uri.Path.Substring("/root".Length);
            return uri.Scheme == null || uri.Scheme == "file" ? uri.Path : throw new FileNotFoundException("No content provider for " + uri);
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
    public enum Permission { Denied = -1, Granted = 0 }

    [Flags]
    public enum PackageInfoFlags { Activities = 0x1, MatchDefaultOnly = 0x10000 }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
    }

    public class ResolveInfo : Java.Lang.Object
    {
        internal ResolveInfo(ComponentName component) { Component = component; }
        internal ComponentName Component { get; }
    }

    public class PackageManager : Java.Lang.Object
    {
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != AndroidDevice.Package) throw new NameNotFoundException(packageName);
            return new PackageInfo { PackageName = packageName, VersionName = AndroidDevice.VersionName, VersionCode = AndroidDevice.VersionCode };
        }

        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
        {
            var component = intent.ResolveActivity(this);
            return component == null ? new List<ResolveInfo>() : new List<ResolveInfo> { new ResolveInfo(component) };
        }

        public class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }
    }
}

namespace Android.Content.Res
{
    [Flags]
    public enum ScreenLayout { SizeSmall = 1, SizeNormal = 2, SizeLarge = 3, SizeXlarge = 4, SizeMask = 0xf }

    public class Configuration : Java.Lang.Object
    {
        public ScreenLayout ScreenLayout { get; set; } = ScreenLayout.SizeNormal;
    }

    public class Resources : Java.Lang.Object
    {
        public string GetString(int id) => AndroidDevice.ResourceString(id);
        public Configuration Configuration => new Configuration { ScreenLayout = AndroidDevice.ScreenSize };
        public Util.DisplayMetrics DisplayMetrics => AndroidDevice.Metrics();

        public class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException(string message) : base(message) { }
        }
    }

    /// <summary>The app's assets: embedded resources named Assets/&lt;path&gt; in its assemblies.</summary>
    public class AssetManager : Java.Lang.Object
    {
        public Stream Open(string fileName)
            => AndroidDevice.OpenAsset(fileName) ?? throw new FileNotFoundException(fileName);
    }
}
