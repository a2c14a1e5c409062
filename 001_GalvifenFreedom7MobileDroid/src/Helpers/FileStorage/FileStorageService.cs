/*
 * Saves a byte array to a file in the app's directory and can hand that file to another app for
 * viewing. WriteFile writes the bytes and, when autoOpen is true, calls OpenFile. OpenFile picks a
 * MIME type from the extension and starts a view intent.
 */
using System.IO;
using Android.Content;
using Android.Webkit;
using AndroidX.Core.Content;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Java.IO;
using Plugin.CurrentActivity;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.FileStorage
{
    public class FileStorageService : IFileStorageService
    {
        public void OpenFile(string filePath)
        {
            var types = MimeTypeMap.Singleton;
            var intent = new Intent(Intent.ActionView);

            // Substring(1) drops the extension's leading dot. A path with no extension gives an
            // empty string, which makes Substring throw, and an unknown extension leaves the MIME
            // type null.
            string mimeExtensionResult = types.GetMimeTypeFromExtension(Path.GetExtension(filePath).Substring(1));

            // A file uri throws on Android 7+, so the viewer gets a content uri of the app's FileProvider
            // with read access to it.
            var context = CrossCurrentActivity.Current.AppContext;
            // The authority must match the FileProvider declared for the app, and the file must
            // lie in a path that provider exposes.
            intent.SetDataAndType(FileProvider.GetUriForFile(context, context.PackageName + ".fileprovider", new Java.IO.File(filePath)), mimeExtensionResult);
            // SetFlags replaces every flag, so it must run before AddFlags. NewTask is needed
            // because the activity is started from the application context.
            intent.SetFlags(ActivityFlags.NewTask);
            intent.AddFlags(ActivityFlags.GrantReadUriPermission);
            context.StartActivity(intent);
        }

        public void WriteFile(byte[] data, string fileName, bool autoOpen = true)
        {
            string filePath = Path.Combine(FileSystemHelper.AppDirectory.AbsolutePath, fileName);
            // Any existing file of the same name is overwritten.
            System.IO.File.WriteAllBytes(filePath, data);
            if (autoOpen)
            {
                OpenFile(filePath);
            }
        }
    }
}
