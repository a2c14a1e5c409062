// Stand-in for Xamarin.AndroidX.Core, DocumentFile and VectorDrawable: the compat helpers read the app's resources; permissions are granted; document files are local files.
using System;
using System.IO;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        /// <summary>The stand-in host grants every permission.</summary>
        public static Permission CheckSelfPermission(Context context, string permission) => Permission.Granted;

        /// <summary>
        /// A null theme is passed, unlike AndroidX, which uses the context's theme; GetDrawable
        /// below does the same.
        /// </summary>
        public static int GetColor(Context context, int id) => context.Resources.GetColor(id, null);

        public static Drawable GetDrawable(Context context, int id) => context.Resources.GetDrawable(id, null);
    }
}

namespace AndroidX.Core.Content.Resources
{
    public static class ResourcesCompat
    {
        public static int GetColor(Android.Content.Res.Resources res, int id, Android.Content.Res.Resources.Theme theme) => res.GetColor(id, theme);
    }
}

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        /// <summary>Nothing was ever refused here, so there is nothing to explain.</summary>
        public static bool ShouldShowRequestPermissionRationale(Android.App.Activity activity, string permission) => false;
    }
}

namespace AndroidX.Core.View
{
    public static class GravityCompat
    {
        public const int Start = 8388611;
    }

    public static class MenuItemCompat
    {
        public static Android.Views.View GetActionView(IMenuItem item) => item.ActionView;

        /// <summary>Expanding an item's action view tells its expand listener.</summary>
        public static bool ExpandActionView(IMenuItem item)
        {
            // Expands first and asks the listener afterwards, unlike Android, where the listener
            // is asked first and a false return stops the expansion.
            if (!item.ExpandActionView())
            {
                return false;
            }

            ActionExpandListeners.TryGetValue(item, out var listener);
            return listener?.OnMenuItemActionExpand(item) ?? true;
        }

        public static IMenuItem SetOnActionExpandListener(IMenuItem item, IOnActionExpandListener listener)
        {
            ActionExpandListeners.AddOrUpdate(item, listener);
            return item;
        }

        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<IMenuItem, IOnActionExpandListener> ActionExpandListeners =
            new System.Runtime.CompilerServices.ConditionalWeakTable<IMenuItem, IOnActionExpandListener>();

        public interface IOnActionExpandListener
        {
            bool OnMenuItemActionExpand(IMenuItem item);

            bool OnMenuItemActionCollapse(IMenuItem item);
        }
    }

    public static class ViewCompat
    {
        /// <summary>
        /// Does nothing, unlike AndroidX, which passes the flag on to the view.
        /// </summary>
        public static void SetNestedScrollingEnabled(Android.Views.View view, bool enabled)
        {
        }
    }
}

namespace AndroidX.Core.Widget
{
    public static class TextViewCompat
    {
        public static void SetTextAppearance(TextView textView, int resId) => textView.SetTextAppearance(resId);
    }
}

namespace AndroidX.Core.Graphics.Drawable
{
    public static class DrawableCompat
    {
        public static Android.Graphics.Drawables.Drawable Wrap(Android.Graphics.Drawables.Drawable drawable) => drawable;
    }
}

namespace AndroidX.VectorDrawable.Graphics.Drawable
{
    public class VectorDrawableCompat : Android.Graphics.Drawables.Drawable
    {
        /// <summary>
        /// Ignores the resource and returns an empty drawable; AndroidX inflates the vector from
        /// resId.
        /// </summary>
        public static VectorDrawableCompat Create(Android.Content.Res.Resources res, int resId, Android.Content.Res.Resources.Theme theme) => new VectorDrawableCompat();
    }
}

namespace AndroidX.DocumentFile.Provider
{
    /// <summary>A document behind a uri: here a local file.</summary>
    public class DocumentFile : Java.Lang.Object
    {
        private DocumentFile(Android.Net.Uri uri)
        {
            Uri = uri;
        }

        public static DocumentFile FromSingleUri(Context context, Android.Net.Uri singleUri) => new DocumentFile(singleUri);

        public Android.Net.Uri Uri { get; }

        public string Name => Path.GetFileName(Uri.Path);

        /// <summary>The MIME type guessed from the file extension.</summary>
        public string Type => Android.Webkit.MimeTypeMap.Singleton.GetMimeTypeFromExtension(Path.GetExtension(Uri.Path).TrimStart('.').ToLowerInvariant());

        public long Length() => File.Exists(Uri.Path) ? new FileInfo(Uri.Path).Length : 0;
    }
}
