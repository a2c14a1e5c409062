// Stand-in for Xamarin.Android's LayoutInflater, Resources and attribute sets: layouts, menus and values are read from the XML files under Resources/ in the app's output folder; names and ids come from the app's generated Resource class, found by reflection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Util;

namespace Android
{
    /// <summary>Android's own resource ids.</summary>
    public static class Resource
    {
        public static class Id
        {
            public const int Content = 16908290;
            public const int Home = 16908332;
            public const int Text1 = 16908308;
        }

        public static class Color
        {
            public const int Transparent = 17170445;
        }

        public static class Layout
        {
            public const int SimpleListItemSingleChoice = 17367055;
        }
    }

    /// <summary>
    /// The app's resources: the generated class named "Resource" (nested classes Layout, Id, String, Menu...) in the loaded assemblies
    /// gives names and ids; Resources/layout, Resources/menu and Resources/values under AppContext.BaseDirectory give the content.
    /// </summary>
    internal static class ResourceTable
    {
        private static readonly object Gate = new object();
        private static Type _resourceClass;
        private static int _scannedAssemblies;
        private static XElement _manifest;
        private static Dictionary<int, (string Type, string Name)> _names;
        private static Dictionary<(string Type, string Name), string> _values;

        private static readonly Dictionary<string, string> NestedClassNames = new Dictionary<string, string>
        {
            ["attr"] = "Attribute",
            ["dimen"] = "Dimension",
            ["bool"] = "Boolean",
        };

        public static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>The app's Resources/AndroidManifest.xml, or null when there is none.</summary>
        public static XElement Manifest
        {
            get
            {
                var path = Path.Combine(Folder, "AndroidManifest.xml");
                return _manifest ??= File.Exists(path) ? XDocument.Load(path).Root : null;
            }
        }

        private static Type ResourceClass
        {
            get
            {
                lock (Gate)
                {
                    var assemblies = AppDomain.CurrentDomain.GetAssemblies();
                    if (_resourceClass == null && assemblies.Length != _scannedAssemblies)
                    {
                        _scannedAssemblies = assemblies.Length;
                        _resourceClass = assemblies
                            .Where(a => a != typeof(ResourceTable).Assembly && !a.IsDynamic)
                            .SelectMany(SafeTypes)
                            .FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Layout") != null && t.GetNestedType("Id") != null);
                        _names = null;
                    }

                    return _resourceClass;
                }
            }
        }

        internal static IEnumerable<Type> SafeTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        /// <summary>The id of a resource by type ("id", "layout", "string"...) and name; 0 when there is none.</summary>
        public static int GetId(string type, string name)
        {
            var nested = ResourceClass?.GetNestedType(NestedClassNames.TryGetValue(type, out var n) ? n : char.ToUpperInvariant(type[0]) + type.Substring(1));
            var field = nested?.GetField(name, BindingFlags.Public | BindingFlags.Static);
            return field?.GetValue(null) is int id ? id : 0;
        }

        public static (string Type, string Name) GetName(int id)
        {
            lock (Gate)
            {
                if (_names == null && ResourceClass != null)
                {
                    _names = new Dictionary<int, (string, string)>();
                    foreach (var nested in ResourceClass.GetNestedTypes())
                    {
                        var type = NestedClassNames.FirstOrDefault(p => p.Value == nested.Name).Key ?? nested.Name.ToLowerInvariant();
                        foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                        {
                            _names.TryAdd((int)field.GetValue(null), (type, field.Name));
                        }
                    }
                }
            }

            return _names != null && _names.TryGetValue(id, out var name) ? name : (null, null);
        }

        /// <summary>Reads Resources/&lt;folder&gt;/&lt;name&gt;.xml for a layout or menu id.</summary>
        public static XElement LoadXml(string folder, int id)
        {
            var name = GetName(id).Name ?? throw new Content.Res.Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
            // A known id whose file is missing gives a FileNotFoundException from XDocument.Load,
            // not Android's Resources.NotFoundException.
            return XDocument.Load(Path.Combine(Folder, folder, name + ".xml")).Root;
        }

        /// <summary>A value from Resources/values/*.xml (strings, colors, dimensions).</summary>
        public static string GetValue(string type, string name)
        {
            lock (Gate)
            {
                if (_values == null)
                {
                    _values = new Dictionary<(string, string), string>();
                    var folder = Path.Combine(Folder, "values");
                    if (Directory.Exists(folder))
                    {
                        foreach (var file in Directory.GetFiles(folder, "*.xml"))
                        {
                            foreach (var element in XDocument.Load(file).Root.Elements())
                            {
                                var valueType = element.Name.LocalName == "item" ? (string)element.Attribute("type") : element.Name.LocalName;
                                var valueName = (string)element.Attribute("name");
                                if (valueType != null && valueName != null)
                                {
                                    _values[(valueType, valueName)] = element.Value;
                                }
                            }
                        }
                    }
                }
            }

            return _values.TryGetValue((type, name), out var value) ? value : null;
        }

        /// <summary>Resolves "@string/x" (and other @type/name references) to the value; plain text stays as it is.</summary>
        public static string ResolveText(string text)
        {
            if (text == null || !text.StartsWith("@") || !text.Contains('/'))
            {
                return text;
            }

            var slash = text.IndexOf('/');
            var type = text.Substring(1, slash - 1).TrimStart('+');
            var value = GetValue(type, text.Substring(slash + 1));
            return value == null ? text : ResolveText(value);
        }

        /// <summary>The id "@+id/x", "@id/x" or "@android:id/x" stands for.</summary>
        public static int ResolveReference(string reference)
        {
            if (reference == null || !reference.StartsWith("@") || !reference.Contains('/'))
            {
                return 0;
            }

            var slash = reference.IndexOf('/');
            var type = reference.Substring(1, slash - 1).TrimStart('+');
            var name = reference.Substring(slash + 1);
            if (type.StartsWith("android:"))
            {
                var nested = typeof(Resource).GetNestedType(char.ToUpperInvariant(type[8]) + type.Substring(9));
                var field = nested?.GetFields().FirstOrDefault(f => string.Equals(f.Name, name.Replace("_", ""), StringComparison.OrdinalIgnoreCase));
                return field?.GetValue(null) is int frameworkId ? frameworkId : 0;
            }

            return GetId(type, name);
        }
    }

    namespace Content.Res
    {
        public enum Orientation
        {
            Portrait = 1,
            Landscape = 2,
        }

        public class Configuration : Java.Lang.Object
        {
            public Java.Util.Locale Locale { get; set; } = Java.Util.Locale.Default;

            /// <summary>
            /// Portrait unless set; Android reports the device's current orientation.
            /// </summary>
            public Orientation Orientation { get; set; } = Orientation.Portrait;
        }

        /// <summary>The app's resources, read through the resource table; drawables are placeholders.</summary>
        public class Resources : Java.Lang.Object
        {
            public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

            public Configuration Configuration { get; private set; } = new Configuration();

            /// <summary>
            /// The metrics argument is ignored; Android also applies it to the resources' display
            /// metrics.
            /// </summary>
            public void UpdateConfiguration(Configuration config, DisplayMetrics metrics) => Configuration = config;

            public Android.Graphics.Color GetColor(int id) => GetColor(id, null);

            public Android.Graphics.Color GetColor(int id, Theme theme)
            {
                var name = ResourceTable.GetName(id);
                var value = ResourceTable.ResolveText(ResourceTable.GetValue("color", name.Name ?? ""));
                // An unknown id, an android: framework colour or a value that is not a # string
                // gives Transparent here, where Android throws NotFoundException for an unknown id
                // and returns the framework's colour.
                return value != null && value.StartsWith("#") ? Android.Graphics.Color.ParseColor(value) : Android.Graphics.Color.Transparent;
            }

            /// <summary>
            /// Any id, known or not, gives a placeholder holding only the id; Android loads the
            /// drawable and throws NotFoundException for an unknown id.
            /// </summary>
            public Android.Graphics.Drawables.Drawable GetDrawable(int id, Theme theme) => new Android.Graphics.Drawables.Drawable(id);

            /// <summary>
            /// For any package other than "android" the package is ignored and the app's own
            /// Resource class is searched; as on Android, 0 means not found.
            /// </summary>
            public int GetIdentifier(string name, string defType, string defPackage) =>
                defPackage == "android" ? ResourceTable.ResolveReference("@android:" + defType + "/" + name) : ResourceTable.GetId(defType, name);

            public string GetResourceEntryName(int resid) => ResourceTable.GetName(resid).Name ?? throw new NotFoundException("Resource ID #0x" + resid.ToString("x"));

            public class Theme : Java.Lang.Object
            {
            }

            public class NotFoundException : Exception
            {
                public NotFoundException(string message) : base(message)
                {
                }
            }
        }
    }

    namespace Util
    {
        public class DisplayMetrics : Java.Lang.Object
        {
            /// <summary>
            /// Fixed values (density 1, 1080 by 1920 pixels); Android fills them in from the real
            /// display.
            /// </summary>
            public float Density { get; set; } = 1f;

            public int WidthPixels { get; set; } = 1080;

            public int HeightPixels { get; set; } = 1920;
        }

        /// <summary>The attributes of one layout element.</summary>
        public interface IAttributeSet
        {
            /// <summary>The value of an attribute; a null namespace matches any namespace.</summary>
            string GetAttributeValue(string namespaceUri, string name);

            bool GetAttributeBooleanValue(string namespaceUri, string attribute, bool defaultValue);

            int GetAttributeResourceValue(string namespaceUri, string attribute, int defaultValue);

            int GetIdAttributeResourceValue(int defaultValue);
        }

        /// <summary>The attributes of a layout XML element.</summary>
        public sealed class AttributeSet : IAttributeSet
        {
            public const string AndroidNamespace = "http://schemas.android.com/apk/res/android";
            public const string AppNamespace = "http://schemas.android.com/apk/res-auto";

            private readonly XAttribute[] _attributes;

            public AttributeSet(XElement element)
            {
                Element = element;
                _attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToArray();
            }

            /// <summary>The layout element itself.</summary>
            public XElement Element { get; }

            public string GetAttributeValue(string namespaceUri, string name) =>
                _attributes.FirstOrDefault(a => a.Name.LocalName == name && (namespaceUri == null || a.Name.NamespaceName == namespaceUri))?.Value;

            public bool GetAttributeBooleanValue(string namespaceUri, string attribute, bool defaultValue) =>
                bool.TryParse(GetAttributeValue(namespaceUri, attribute), out var value) ? value : defaultValue;

            public int GetAttributeResourceValue(string namespaceUri, string attribute, int defaultValue)
            {
                var id = ResourceTable.ResolveReference(GetAttributeValue(namespaceUri, attribute));
                return id != 0 ? id : defaultValue;
            }

            public int GetIdAttributeResourceValue(int defaultValue) => GetAttributeResourceValue(AndroidNamespace, "id", defaultValue);
        }
    }

    namespace Views
    {
        /// <summary>
        /// Builds views from Resources/layout/&lt;name&gt;.xml: each element becomes the view class of that name (Android short names from
        /// Android.Widget/Views/Webkit, full names matched case-insensitively against the loaded types and their [Register] names,
        /// unknown ones a plain View or ViewGroup), built with its (Context, IAttributeSet) constructor; children go into their ViewGroup.
        /// A factory (Factory2) or a subclass overriding OnCreateView can build or wrap each view.
        /// </summary>
        public class LayoutInflater : Java.Lang.Object
        {
            private static readonly string[] ShortNamePrefixes = { "Android.Widget.", "Android.Views.", "Android.Webkit." };
            private static readonly object IndexGate = new object();
            private static Dictionary<string, Type> _typesByName;
            private static int _indexedAssemblies;

            public LayoutInflater(Context context)
            {
                Context = context;
            }

            protected LayoutInflater(LayoutInflater original, Context newContext) : this(newContext)
            {
                Factory2 = original.Factory2;
            }

            public Context Context { get; }

            /// <summary>Asked first for each element; a null answer leaves the view to OnCreateView.</summary>
            public IFactory2 Factory2 { get; set; }

            public static LayoutInflater From(Context context) => (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);

            public virtual LayoutInflater CloneInContext(Context newContext) => new LayoutInflater(this, newContext);

            public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

            public virtual View Inflate(int resource, ViewGroup root, bool attachToRoot)
            {
                var element = ResourceTable.LoadXml("layout", resource);
                // Android throws InflateException for a merge root when root is null or
                // attachToRoot is false; here the children always go into root, which is returned.
                if (element.Name.LocalName == "merge")
                {
                    AddChildren(element, root);
                    return root;
                }

                var view = CreateTree(element, root);
                if (root != null && attachToRoot)
                {
                    root.AddView(view);
                    return root;
                }

                return view;
            }

            private View CreateTree(XElement element, View parent)
            {
                var attrs = new AttributeSet(element);
                var view = CreateViewFromTag(parent, element.Name.LocalName, attrs);
                if (parent is ViewGroup parentGroup)
                {
                    view.LayoutParameters = parentGroup.GenerateLayoutParams(attrs);
                }

                if (view is ViewGroup group)
                {
                    AddChildren(element, group);
                }

                return view;
            }

            private void AddChildren(XElement element, ViewGroup group)
            {
                foreach (var child in element.Elements())
                {
                    if (child.Name.LocalName == "include")
                    {
                        var attrs = new AttributeSet(child);
                        var included = ResourceTable.LoadXml("layout", attrs.GetAttributeResourceValue(null, "layout", 0));
                        if (included.Name.LocalName == "merge")
                        {
                            AddChildren(included, group);
                            continue;
                        }

                        var includedView = CreateTree(included, group);
                        // Only the include tag's id is applied; Android also overrides the
                        // included view's layout parameters from the tag's layout_ attributes.
                        includedView.Id = attrs.GetIdAttributeResourceValue(includedView.Id);
                        group.AddView(includedView);
                        continue;
                    }

                    group.AddView(CreateTree(child, group));
                }
            }

            /// <summary>Builds the view of one element: the factory first, then OnCreateView.</summary>
            public View CreateViewFromTag(View parent, string name, IAttributeSet attrs) =>
                Factory2?.OnCreateView(parent, name, Context, attrs) ?? OnCreateView(parent, name, attrs);

            /// <summary>Builds the view class the element names (see the class summary).</summary>
            protected virtual View OnCreateView(View parent, string name, IAttributeSet attrs)
            {
                // An element whose class is not found becomes a plain View, or a ViewGroup when it
                // has child elements, where Android throws InflateException.
                var type = FindViewType(name) ?? ((attrs as AttributeSet)?.Element.HasElements == true ? typeof(ViewGroup) : typeof(View));
                return CreateView(type, Context, attrs);
            }

            /// <summary>Builds a view of the given class with its (Context, IAttributeSet) constructor, or (Context) when it has none.</summary>
            public static View CreateView(Type type, Context context, IAttributeSet attrs)
            {
                var withAttrs = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
                if (withAttrs != null)
                {
                    return (View)withAttrs.Invoke(new object[] { context, attrs });
                }

                // Android requires the (Context, AttributeSet) constructor and throws
                // InflateException without it; this fallback applies only the id attribute.
                var view = (View)Activator.CreateInstance(type, context);
                view.Id = attrs?.GetIdAttributeResourceValue(View.NoId) ?? View.NoId;
                return view;
            }

            /// <summary>The view class a layout element name stands for, or null.</summary>
            public static Type FindViewType(string name) => FindViewType(name, TypesByName(false)) ?? FindViewType(name, TypesByName(true));

            private static Type FindViewType(string name, Dictionary<string, Type> index)
            {
                if (name.Contains('.'))
                {
                    var lower = name.ToLowerInvariant();
                    // Android matches class names case-sensitively; here any casing matches, and a
                    // name starting with "com." may also match without that prefix.
                    return index.TryGetValue(lower, out var type) || (lower.StartsWith("com.") && index.TryGetValue(lower.Substring(4), out type)) ? type : null;
                }

                foreach (var prefix in ShortNamePrefixes)
                {
                    if (index.TryGetValue((prefix + name).ToLowerInvariant(), out var type))
                    {
                        return type;
                    }
                }

                return index.TryGetValue(name.ToLowerInvariant(), out var simple) ? simple : null;
            }

            /// <summary>Every concrete view class of the loaded assemblies by lower-case full name, [Register] name and (first found) simple name.</summary>
            private static Dictionary<string, Type> TypesByName(bool refresh)
            {
                lock (IndexGate)
                {
                    var assemblies = AppDomain.CurrentDomain.GetAssemblies();
                    if (_typesByName == null || (refresh && assemblies.Length != _indexedAssemblies))
                    {
                        _indexedAssemblies = assemblies.Length;
                        _typesByName = new Dictionary<string, Type>();
                        var views = assemblies.Where(a => !a.IsDynamic).SelectMany(ResourceTable.SafeTypes)
                            .Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters).ToList();
                        foreach (var type in views)
                        {
                            _typesByName.TryAdd(type.FullName.Replace('+', '.').ToLowerInvariant(), type);
                            if (type.GetCustomAttribute<Android.Runtime.RegisterAttribute>() is Android.Runtime.RegisterAttribute register)
                            {
                                _typesByName.TryAdd(register.Name.Replace('/', '.').ToLowerInvariant(), type);
                            }
                        }

                        foreach (var type in views)
                        {
                            _typesByName.TryAdd(type.Name.ToLowerInvariant(), type);
                        }
                    }

                    return _typesByName;
                }
            }

            public interface IFactory2
            {
                View OnCreateView(View parent, string name, Context context, IAttributeSet attrs);
            }
        }
    }
}
