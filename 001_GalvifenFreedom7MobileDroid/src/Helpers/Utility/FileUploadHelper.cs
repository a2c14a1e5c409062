/*
 * Turns the result of a file-picker intent into receipt page models that hold each file's name,
 * content type, size and bytes. UploadFiles reads the single Uri in the intent's Data or, when
 * that is null, each item of its ClipData. AddFile then opens each Uri through the activity's
 * content resolver. Errors are shown as a toast and logged, and the caller then gets null instead
 * of a list.
 */
using Android.Content;
using Android.Widget;
using AndroidX.DocumentFile.Provider;
using AndroidX.Fragment.App;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Enum;
using Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts;
using Microsoft.AppCenter.Analytics;
using MvvmCross.Localization;
using Plugin.CurrentActivity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Utility
{
    public static class FileUploadHelper
    {
        public const int SaveRequestCode = 7;
        private static Enum.ReceiptUploadType _type;
        /// <summary>
        /// Each access builds a new binder.
        /// </summary>
        public static IMvxLanguageBinder TextSource => new MvxLanguageBinder(null, null);
        static readonly decimal maxSize = 52428800;

        /// <summary>
        /// Returns null, not an empty list, when any file fails, so any files read before the
        /// failure are dropped.
        /// </summary>
        public static List<ReceiptPageModel> UploadFiles(FragmentActivity activity, Intent data, string[] acceptedFileTypes)
        {
            var files = new List<ReceiptPageModel>();
            try
            {
                if (data.Data != null)//single file upload
                {
                    var file = AddFile(activity, data.Data, acceptedFileTypes);
                    files.Add(file);
                }         
                else
                {
                    var clipData = data.ClipData;
                    decimal picturesSize = 0;
                    for (int i = 0; i < clipData.ItemCount; i++)
                    {
                        ClipData.Item clip = clipData.GetItemAt(i);

                        // ClipData items are read without the accepted types, so AddFile runs no
                        // type check for them.
                        var file = AddFile(activity, clip.Uri);
                        files.Add(file);

                        picturesSize += file.Size;
                    }
                }
                string type = _type == ReceiptUploadType.Single ? "single" : "multi";
                return files;
            }
            catch (BadImageFormatException ex)
            {
                // Reached when AddFile rejects a file type; the toast shows that exception's
                // message.
                Toast.MakeText(CrossCurrentActivity.Current.AppContext, ex.Message, ToastLength.Long).Show();
                System.Console.WriteLine("Bad Image Format Exception: " + ex);
            }
            catch (Exception ex)
            {
                Toast.MakeText(CrossCurrentActivity.Current.AppContext, ex.Message, ToastLength.Long).Show();
                System.Console.WriteLine("Exception: " + ex);
            }
            return null;
        }

        private static ReceiptPageModel AddFile(FragmentActivity activity, Android.Net.Uri uri, string[] acceptedFileTypes = null)
        {
            // The file's type, name and length come from the document's metadata, not from its
            // bytes.
            var fileInfo = DocumentFile.FromSingleUri(activity, uri);
            // The reported MIME type must match an entry exactly; for example, "image/png" passes
            // only if that exact string is in the list.
            if (acceptedFileTypes != null && !acceptedFileTypes.Contains(fileInfo.Type))
            {
                throw new BadImageFormatException("File format is not valid!");
            }
            var inputStream = activity.ContentResolver.OpenInputStream(fileInfo.Uri);
            // The buffer is sized from the reported length, which must fit in an int; a single
            // Read may return fewer bytes than that, so reading goes on until the buffer is full or
            // the stream ends.
            var data = new byte[(int)fileInfo.Length()];
            inputStream.ReadAtLeast(data, data.Length, throwOnEndOfStream: false);
            // Size repeats the metadata length rather than the count of bytes actually read.
            return new ReceiptPageModel
            {
                FileName = fileInfo.Name,
                ContentType = fileInfo.Type,
                Size = fileInfo.Length(),
                RawData = data
            };
        }
    }
}
