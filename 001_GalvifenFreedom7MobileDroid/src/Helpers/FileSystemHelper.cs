using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using File = Java.IO.File;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers
{
    /// <summary>
    /// Files the app fetches from its server: they go to the Downloads folder through the
    /// system's download manager, with the signed-in user's token.
    /// </summary>
    public static class FileSystemHelper
    {
        public static File AppDirectory => Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads);

        /// <summary>
        /// Queues the download; a failure to queue it is shown as the view model's service error.
        /// </summary>
        public static void DownloadFile(string url, string fileName, Context context, BaseViewModel viewModel, string mimeType = null)
        {
            try
            {
                var request = new DownloadManager.Request(Android.Net.Uri.Parse(url));
                request.AddRequestHeader("Authorization", $"Bearer {AppSettings.AccessToken}");
                request.SetTitle(fileName);
                request.SetMimeType(mimeType);
                request.SetNotificationVisibility(DownloadVisibility.VisibleNotifyCompleted);
                request.SetDestinationUri(Android.Net.Uri.FromFile(new File(AppDirectory, fileName)));

                var downloadManager = (DownloadManager)context.GetSystemService(Context.DownloadService);
                downloadManager.Enqueue(request);
            }
            catch (Exception e)
            {
                viewModel.ServiceError = new KeyValuePair<string, string>(fileName, e.Message);
            }
        }
    }
}
