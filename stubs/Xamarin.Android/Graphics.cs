// Stand-in for Xamarin.Android's Android.Graphics, Android.Text and Android.Util: colours are real ARGB values, bitmaps keep their bytes, HTML is reduced to its text; nothing is drawn.
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace Android.Graphics
{
    /// <summary>An ARGB colour.</summary>
    public readonly struct Color
    {
        private readonly int _argb;

        public Color(int argb)
        {
            _argb = argb;
        }

        public static Color Transparent => new Color(0);

        public static Color Black => new Color(unchecked((int)0xFF000000));

        public static Color White => new Color(unchecked((int)0xFFFFFFFF));

        public static Color Gray => new Color(unchecked((int)0xFF888888));

        /// <summary>Reads #RRGGBB or #AARRGGBB.</summary>
        public static Color ParseColor(string colorString)
        {
            var hex = colorString?.TrimStart('#') ?? "";
            // Only hex forms are accepted here; Android's ParseColor also takes colour names such
            // as "red" or "gray".
            if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var value))
            {
                throw new ArgumentException("Unknown color");
            }

            return new Color(unchecked((int)(hex.Length == 6 ? 0xFF000000 | value : value)));
        }

        public static Color Rgb(int red, int green, int blue) => new Color(unchecked((int)0xFF000000) | (red << 16) | (green << 8) | blue);

        public static int GetRedComponent(int color) => (color >> 16) & 0xFF;

        public static int GetGreenComponent(int color) => (color >> 8) & 0xFF;

        public static int GetBlueComponent(int color) => color & 0xFF;

        public static implicit operator int(Color color) => color._argb;

        public int ToArgb() => _argb;

        public override string ToString() => "#" + _argb.ToString("X8");
    }

    [Flags]
    public enum PaintFlags
    {
        UnderlineText = 8,
    }

    public class Typeface : Java.Lang.Object
    {
        private Typeface(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path) => new Typeface(path);
    }

    /// <summary>A bitmap keeps the bytes it was made from; nothing is decoded or drawn.</summary>
    public class Bitmap : Java.Lang.Object
    {
        private readonly byte[] _data;

        private Bitmap(byte[] data, int width, int height)
        {
            _data = data ?? Array.Empty<byte>();
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }

        /// <summary>
        /// The bitmap holds no pixels, so a later Compress writes zero bytes, whereas Android
        /// encodes its pixels.
        /// </summary>
        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(null, width, height);

        internal static Bitmap FromBytes(byte[] data) => new Bitmap(data, 0, 0);

        /// <summary>Writes the bytes the bitmap was made from.</summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            // Format and quality are ignored and the stored bytes are copied unchanged; Android
            // encodes the pixels in the chosen format.
            stream.Write(_data, 0, _data.Length);
            return true;
        }

        public enum CompressFormat
        {
            Png = 1,
        }

        public enum Config
        {
            Argb8888 = 5,
        }
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length) => DecodeByteArray(data, offset, length, null);

        /// <summary>With InJustDecodeBounds set nothing is returned, as on Android.</summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts)
        {
            // OutWidth and OutHeight are left unset here, while Android fills them in with the
            // image size.
            if (opts?.InJustDecodeBounds == true)
            {
                return null;
            }

            // InSampleSize is ignored, and the result's Width and Height stay 0, unlike Android,
            // which scales the image down and reports the decoded size.
            var bytes = new byte[length];
            Array.Copy(data, offset, bytes, 0, length);
            return Bitmap.FromBytes(bytes);
        }

        /// <summary>
        /// The id is ignored and an empty bitmap comes back; Android decodes that resource.
        /// </summary>
        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id) => Bitmap.FromBytes(null);

        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }

            public int InSampleSize { get; set; }

            public int OutHeight { get; set; }

            public int OutWidth { get; set; }
        }
    }

    public class Canvas : Java.Lang.Object
    {
        public Canvas(Bitmap bitmap)
        {
            Width = bitmap.Width;
            Height = bitmap.Height;
        }

        public int Width { get; }

        public int Height { get; }
    }

    public static class PorterDuff
    {
        public enum Mode
        {
            SrcIn = 5,
            SrcAtop = 9,
        }
    }

    public class ColorFilter : Java.Lang.Object
    {
    }

    public class PorterDuffColorFilter : ColorFilter
    {
        public PorterDuffColorFilter(Color color, PorterDuff.Mode mode)
        {
        }
    }
}

namespace Android.Graphics.Drawables
{
    /// <summary>A drawable stands for its resource id or colour; nothing is drawn.</summary>
    public class Drawable : Java.Lang.Object
    {
        public Drawable()
        {
        }

        internal Drawable(int resourceId)
        {
            ResourceId = resourceId;
        }

        public int ResourceId { get; }

        public virtual Drawable Mutate() => this;

        public void SetBounds(int left, int top, int right, int bottom)
        {
        }

        public virtual void Draw(Canvas canvas)
        {
        }

        public void SetColorFilter(ColorFilter colorFilter)
        {
        }

        public void SetColorFilter(Color color, PorterDuff.Mode mode)
        {
        }

        public void ClearColorFilter()
        {
        }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }
}

namespace Android.Content.Res
{
    public class AssetManager : Java.Lang.Object
    {
    }
}

namespace Android.Text
{
    public interface ISpanned : Java.Lang.ICharSequence
    {
    }

    public interface IEditable : Java.Lang.ICharSequence
    {
    }

    internal sealed class Editable : IEditable
    {
        private readonly string _text;

        public Editable(string text)
        {
            _text = text;
        }

        public override string ToString() => _text;
    }

    [Flags]
    public enum InputTypes
    {
        ClassText = 1,
        ClassNumber = 2,
        TextVariationPassword = 128,
        TextFlagCapWords = 8192,
    }

    public enum FromHtmlOptions
    {
        ModeLegacy = 0,
    }

    /// <summary>HTML reduced to its text (tags dropped, entities decoded, &lt;br&gt; and paragraphs as new lines).</summary>
    public static class Html
    {
        public static ISpanned FromHtml(string source) => FromHtml(source, FromHtmlOptions.ModeLegacy);

        public static ISpanned FromHtml(string source, FromHtmlOptions flags)
        {
            // Links and styling are dropped here; Android keeps them as spans on the text.
            var text = Regex.Replace(source ?? "", @"<\s*(br|/p)\s*/?>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", "");
            return new Spanned(System.Net.WebUtility.HtmlDecode(text));
        }

        private sealed class Spanned : ISpanned
        {
            private readonly string _text;

            public Spanned(string text)
            {
                _text = text;
            }

            public override string ToString() => _text;
        }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable)
        {
            Editable = editable;
        }

        public IEditable Editable { get; }
    }
}

namespace Android.Text.Method
{
    public interface IMovementMethod
    {
    }

    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public static IMovementMethod Instance { get; } = new LinkMovementMethod();
    }
}

namespace Android.Text.Format
{
    public static class DateFormat
    {
        /// <summary>The skeleton itself serves as the pattern.</summary>
        public static string GetBestDateTimePattern(Java.Util.Locale locale, string skeleton) => skeleton;
    }
}

namespace Android.Icu.Text
{
    /// <summary>Formats dates with .NET's formatting for the pattern and locale.</summary>
    public class SimpleDateFormat : Java.Lang.Object
    {
        private readonly string _pattern;
        private readonly CultureInfo _culture;

        public SimpleDateFormat(string pattern, Java.Util.Locale locale)
        {
            // Only ICU's E is translated; every other letter goes to .NET's custom format rules,
            // which read some letters differently from ICU.
            _pattern = pattern.Replace("E", "ddd").Replace("dddddd", "ddd");
            _culture = CultureInfo.GetCultureInfo(locale.ToString().Replace('_', '-'));
        }

        public string Format(Java.Util.Date date) => DateTimeOffset.FromUnixTimeMilliseconds(date.Time).LocalDateTime.ToString(_pattern, _culture);
    }
}

namespace Android.Util
{
    public enum ComplexUnitType
    {
        Dip = 1,
    }

    /// <summary>Log lines go to the console.</summary>
    public static class Log
    {
        public static int Debug(string tag, string msg)
        {
            // Returns 0 here; Android returns the number of bytes written.
            Console.WriteLine("D/" + tag + ": " + msg);
            return 0;
        }
    }
}
