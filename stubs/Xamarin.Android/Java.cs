// Stand-in for the Xamarin.Android Java bindings (Java.Lang, Java.IO, Java.Util, Java.Interop): plain .NET objects with the members the app calls.
using System;

namespace Java.Lang
{
    /// <summary>Base of every bound object; on the stand-in host it is a plain .NET object.</summary>
    public class Object : IDisposable
    {
        public Object()
        {
        }

        /// <summary>
        /// Only stores the handle, unlike Xamarin.Android, which binds the object to that Java
        /// reference.
        /// </summary>
        public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Empty here; Xamarin.Android releases the Java peer reference.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public interface ICharSequence
    {
    }

    public sealed class String : Object, ICharSequence
    {
        private readonly string _value;

        public String(string value)
        {
            _value = value;
        }

        public override string ToString() => _value;
    }

    public sealed class Integer : Object
    {
        /// <summary>
        /// Nothing sets Value, so it is always 0 here, unlike Java's Integer.
        /// </summary>
        public int Value { get; }

        public int IntValue() => Value;

        public override string ToString() => Value.ToString();
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            Path = path;
        }

        public File(File parent, string child) : this(System.IO.Path.Combine(parent.Path, child))
        {
        }

        public string Path { get; }

        public string AbsolutePath => System.IO.Path.GetFullPath(Path);
    }
}

namespace Java.Util
{
    public sealed class Locale : Java.Lang.Object
    {
        public static readonly Locale English = new Locale("en");
        public static readonly Locale French = new Locale("fr");
        public static readonly Locale CanadaFrench = new Locale("fr", "CA");

        public static Locale Default { get; set; } = English;

        public Locale(string language) : this(language, "")
        {
        }

        public Locale(string language, string country)
        {
            Language = language;
            Country = country;
        }

        public string Language { get; }

        public string Country { get; }

        public override bool Equals(object obj) => obj is Locale l && l.Language == Language && l.Country == Country;

        public override int GetHashCode() => (Language + "_" + Country).GetHashCode();

        public override string ToString() => Country.Length == 0 ? Language : Language + "_" + Country;
    }

    public class Date : Java.Lang.Object
    {
        public Date(long milliseconds)
        {
            Time = milliseconds;
        }

        /// <summary>Milliseconds since 1970-01-01 UTC.</summary>
        public long Time { get; }
    }
}

namespace Java.Interop
{
    /// <summary>Marks a method exported to Java; nothing to export here.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ExportAttribute : Attribute
    {
    }

}
