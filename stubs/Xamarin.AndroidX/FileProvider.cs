// Stand-in for AndroidX.Core's FileProvider: content uris for files under the roots of the app's manifest provider and its paths xml; ContentResolver opens them.
using System;
using System.IO;
using System.Linq;
using Android.Content;

namespace AndroidX.Core.Content
{
    public class FileProvider : Java.Lang.Object
    {
        /// <summary>content://authority/name/path for a file under one of the provider's roots; like the real one, throws for a file outside them.</summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            var path = Path.GetFullPath(file.AbsolutePath);
            var (name, root) = ContentResolver.ProviderRoots(authority).FirstOrDefault(r => path.StartsWith(r.Root + Path.DirectorySeparatorChar));
            return name == null ? throw new ArgumentException("Failed to find configured root that contains " + path)
                : Android.Net.Uri.Parse($"content://{authority}/{Uri.EscapeDataString(name)}/{string.Join("/", path.Substring(root.Length + 1).Split(Path.DirectorySeparatorChar).Select(Uri.EscapeDataString))}");
        }
    }
}
