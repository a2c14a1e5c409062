// Stand-in for Xamarin.Android's Android.Content, Android.OS, Android.Net and Android.Provider: contexts, intents with extras, bundles, and file and FileProvider content uris on the stand-in host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content
{
    /// <summary>The app's environment: resources, services and activity starts go through the stand-in host.</summary>
    public abstract class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        public const string LayoutInflaterService = "layout_inflater";
        public const string DownloadService = "download";
        public const string CameraService = "camera";

        private Resources _resources;
        private Android.Views.LayoutInflater _inflater;

        protected Context()
        {
        }

        protected Context(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public virtual Context ApplicationContext => Application.Context ?? this;

        public virtual Resources Resources => _resources ??= new Resources();

        public virtual ContentResolver ContentResolver { get; } = new ContentResolver();

        /// <summary>The package named by the app's AndroidManifest.xml.</summary>
        public virtual string PackageName => (string)ResourceTable.Manifest?.Attribute("package") ?? "com.galvifen.Freedom7";

        public virtual PackageManager PackageManager { get; } = new PackageManager();

        public Android.Content.Res.AssetManager Assets { get; } = new Android.Content.Res.AssetManager();

        public virtual object GetSystemService(string name)
        {
            switch (name)
            {
                case InputMethodService:
                    return new Android.Views.InputMethods.InputMethodManager();
                case LayoutInflaterService:
                    return _inflater ??= new Android.Views.LayoutInflater(this);
                case DownloadService:
                    return new DownloadManager();
                case CameraService:
                    return new Android.Hardware.Camera2.CameraManager();
                default:
                    return null;
            }
        }

        /// <summary>Starts the activity the intent names on the stand-in host (implicit intents are only recorded).</summary>
        public virtual void StartActivity(Intent intent)
        {
            AndroidHost.StartActivity(this, intent, null);
        }
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper()
        {
        }

        protected ContextWrapper(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x00000001,
        NewTask = 0x10000000,
        ClearTask = 0x00008000,
    }

    /// <summary>What to start: either an activity class (explicit) or an action with data (implicit).</summary>
    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionOpenDocument = "android.intent.action.OPEN_DOCUMENT";
        private const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string ExtraAllowMultiple = "android.intent.extra.ALLOW_MULTIPLE";
        public const string ExtraMimeTypes = "android.intent.extra.MIME_TYPES";
        private const string ExtraIntent = "android.intent.extra.INTENT";
        private const string ExtraTitle = "android.intent.extra.TITLE";

        private readonly List<string> _categories = new List<string>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri) : this(action)
        {
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
        }

        /// <summary>The activity class of an explicit intent.</summary>
        public Type ComponentType { get; set; }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; set; }

        public string Type { get; private set; }

        public ClipData ClipData { get; set; }

        public ActivityFlags Flags { get; set; }

        public Android.OS.Bundle Extras { get; private set; }

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.PutExtra(ExtraIntent, target);
            chooser.PutExtra(ExtraTitle, title);
            return chooser;
        }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        /// <summary>
        /// The package name is ignored in this stub, so it does not narrow which app may handle the
        /// intent, unlike Android, where SetPackage limits resolution to that package.
        /// </summary>
        public Intent SetPackage(string packageName) => this;

        /// <summary>The activity that would handle the intent: one of the app's own, or none (no other apps are installed here).</summary>
        public ComponentName ResolveActivity(PackageManager pm) => ComponentType != null ? new ComponentName(ComponentType) : null;

        public Intent AddCategory(string category)
        {
            _categories.Add(category);
            return this;
        }

        public Intent PutExtra(string name, string value) => PutValue(name, value);

        public Intent PutExtra(string name, string[] value) => PutValue(name, value);

        public Intent PutExtra(string name, bool value) => PutValue(name, value);

        public Intent PutExtra(string name, int value) => PutValue(name, value);

        public Intent PutExtra(string name, Intent value) => PutValue(name, value);

        private Intent PutValue(string name, object value)
        {
            Extras ??= new Android.OS.Bundle();
            Extras.Put(name, value);
            return this;
        }

        public override string ToString() => ComponentType != null
            ? "Intent { cmp=" + ComponentType.FullName + " }"
            : "Intent { act=" + Action + (Data != null ? " dat=" + Data : "") + (Type != null ? " typ=" + Type : "") + " }";
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(Type type)
        {
            ClassName = type.FullName;
        }

        public string ClassName { get; }
    }

    /// <summary>Several uris picked at once.</summary>
    public class ClipData : Java.Lang.Object
    {
        private readonly List<Item> _items = new List<Item>();

        /// <summary>
        /// Nothing ever adds items in this stub, so ItemCount is always 0, unlike Android, where
        /// ClipData carries the uris that were picked.
        /// </summary>
        public int ItemCount => _items.Count;

        public Item GetItemAt(int index) => _items[index];

        public class Item : Java.Lang.Object
        {
            public Android.Net.Uri Uri { get; }
        }
    }

    /// <summary>Opens file and path uris on the local disk, and content uris of the app's FileProvider as the files they name.</summary>
    public class ContentResolver : Java.Lang.Object
    {
        public Stream OpenInputStream(Android.Net.Uri uri)
        {
            // content://authority/name/path: the file is path under the root the provider's paths xml names.
            var parts = uri.ToString().StartsWith("content://") ? uri.ToString().Substring(10).Split('/', 3) : null;
            var root = parts == null ? null : ProviderRoots(parts[0]).FirstOrDefault(r => r.Name == System.Uri.UnescapeDataString(parts[1])).Root
                ?? throw new FileNotFoundException("No content provider: " + uri);
            return File.OpenRead(parts == null ? uri.Path : Path.Combine(root, System.Uri.UnescapeDataString(parts[2])));
        }

        /// <summary>The external-path roots (external storage is the user's profile folder, as in Environment) of the manifest's provider with this authority.</summary>
        internal static IEnumerable<(string Name, string Root)> ProviderRoots(string authority)
        {
            XNamespace android = Android.Util.AttributeSet.AndroidNamespace;
            var provider = ResourceTable.Manifest?.Descendants("provider").FirstOrDefault(p => (string)p.Attribute(android + "authorities") == authority);
            var paths = ((string)provider?.Element("meta-data")?.Attribute(android + "resource"))?.Substring("@xml/".Length);
            return paths == null ? Enumerable.Empty<(string, string)>() : ResourceTable.LoadXml("xml", ResourceTable.GetId("xml", paths)).Elements("external-path").Select(e =>
                ((string)e.Attribute("name"), Path.GetFullPath(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), (string)e.Attribute("path"))).TrimEnd(Path.DirectorySeparatorChar)));
        }
    }

    public interface IDialogInterface
    {
    }

    public interface IDialogInterfaceOnClickListener
    {
        void OnClick(IDialogInterface dialog, int which);
    }

    /// <summary>Button ids passed to dialog click handlers.</summary>
    public enum DialogButtonType
    {
        Positive = -1,
        Negative = -2,
        Neutral = -3,
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; set; }
    }

    /// <summary>Reports the version the app's AndroidManifest.xml gives (android:versionName).</summary>
    public class PackageManager : Java.Lang.Object
    {
        /// <summary>
        /// The package name and flags are ignored in this stub, and NameNotFoundException is never
        /// thrown. Android throws it for a package that is not installed. A missing manifest or
        /// versionName gives a null VersionName here.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, int flags) =>
            new PackageInfo { VersionName = (string)ResourceTable.Manifest?.Attribute(System.Xml.Linq.XName.Get("versionName", Android.Util.AttributeSet.AndroidNamespace)) };

        public class NameNotFoundException : Exception
        {
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private readonly string _text;

        private Uri(string text)
        {
            _text = text;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public static Uri FromFile(Java.IO.File file) => new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri);

        /// <summary>The local path of a file uri, or the text itself for a bare path.</summary>
        public string Path => System.Uri.TryCreate(_text, UriKind.Absolute, out var uri) && uri.IsFile ? uri.LocalPath
            : System.Uri.TryCreate(_text, UriKind.Absolute, out uri) && uri.Scheme.Length > 1 ? uri.AbsolutePath : _text;

        public override string ToString() => _text;
    }
}

namespace Android.OS
{
    /// <summary>Key/value store for saved state, arguments and extras.</summary>
    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Bundle()
        {
        }

        public void Put(string key, object value) => _values[key] = value;

        public object Get(string key) => _values.TryGetValue(key, out var value) ? value : null;
    }

    public sealed class PersistableBundle : Bundle
    {
    }

    public enum BuildVersionCodes
    {
        JellyBeanMr1 = 17,
        N = 24,
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>The stand-in host reports a current Android version.</summary>
            public static BuildVersionCodes SdkInt => (BuildVersionCodes)33;
        }
    }

    /// <summary>Shared storage folders map to folders of the user's profile.</summary>
    public static class Environment
    {
        public const string DirectoryDownloads = "Download";

        /// <summary>
        /// This stub creates the folder before returning it. On Android the public directory may
        /// not exist yet, and the caller has to create it.
        /// </summary>
        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            var path = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), type);
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";
    }
}
