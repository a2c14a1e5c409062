/*
 * Gets the storage permission and then starts a file download, or tells the user through an alert
 * why it could not. GetPermissionsAndDownloadFile first awaits GetPermissionStatus, which checks
 * the storage permission and requests it if needed. It then picks one outcome from the resulting
 * status: start the download, show the unknown-status dialog or show the denied dialog. Any
 * exception on that path is caught and shown in a third dialog. The download and every dialog are
 * posted to the activity's UI thread, so they run there whatever thread the await resumes on.
 */
using Android.Content;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Galvifen.Freedom7.Mobile.ViewModels;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Microsoft.AppCenter.Analytics;
using MvvmCross.Localization;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers
{
    public class PermissionsHelper
    {
		/// <summary>
		/// Returns true only when permission ended up granted and the download was posted to the UI
		/// thread; it neither waits for the download nor reports its result. Every other status,
		/// and any exception, returns false.
		/// </summary>
		public static async Task<bool> GetPermissionsAndDownloadFile(string fileName, string fileURL, FragmentActivity Activity, IMvxLanguageBinder TextSource, BaseViewModel ViewModel, string mimeType = null)
        {
			bool success = false;

            try
			{
				System.Console.WriteLine("B");
					var storageStatus = await GetPermissionStatus();
                if (storageStatus == PermissionStatus.Granted)
                {
                    System.Console.WriteLine("F");
                        Analytics.TrackEvent("Result: DownloadSuccess");
                        Activity.RunOnUiThread(() => {
                            FileSystemHelper.DownloadFile(fileURL, fileName, Activity, ViewModel, mimeType);
                        });
						success = true;
				}
					else if (storageStatus == PermissionStatus.Unknown)
					{
						PermissionUnknownHandler(Activity, TextSource);
					}
					else if (storageStatus == PermissionStatus.Restricted || storageStatus == PermissionStatus.Disabled || storageStatus == PermissionStatus.Denied)
					{
						PermissionsDeniedHandler(Activity, TextSource);
                }
            }
				catch (Exception ex)
            {
                // This catch covers both the permission request and the posting of the download.
                PermissionsExceptionHandler(Activity, ex, TextSource);
            }
			System.Console.WriteLine("J");
			return success;
        }

        private static async Task<PermissionStatus> GetPermissionStatus()
        {
            PermissionStatus status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
            // The request runs only when the first check isn't Granted, so an app that already
            // holds the permission sees no prompt.
            if (status != PermissionStatus.Granted)
            {
                System.Console.WriteLine("C");
                // The rationale result only records an analytics event; the request below happens
                // either way.
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Storage))
                {
                    System.Console.WriteLine("D");
                    System.Console.WriteLine("Permission Requested");
                    Analytics.TrackEvent("SelectAction: KCFileDownload");
                }

                System.Console.WriteLine("E");
                var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Storage });
                // If the result dictionary has no Storage entry, the status from the first check
                // is returned unchanged.
                if (results.ContainsKey(Permission.Storage)) status = results[Permission.Storage];
            }
            return status;
        }

        /// <summary>
        /// The dialog is built on the calling thread but shown on the UI thread, and its OK handler
        /// adds nothing to the button's default dismiss.
        /// </summary>
        private static void PermissionUnknownHandler(FragmentActivity Activity, IMvxLanguageBinder TextSource)
        {
            System.Console.WriteLine("G");
            var alertDialog = new AlertDialog.Builder(Activity);
            alertDialog.SetTitle(TextSource.GetText("DOWNLOAD_PERMISSIONS_STATUS_UNKNOWN")).SetMessage(TextSource.GetText("DOWNLOAD_PERMISSIONS_TRY_AGAIN_TITLE"))
                .SetNegativeButton("OK", (s, a) => { });
            AlertDialog alert = alertDialog.Create();
            Activity.RunOnUiThread(() => { alert.Show(); });
        }

        private static void PermissionsDeniedHandler(FragmentActivity Activity, IMvxLanguageBinder TextSource)
        {
            System.Console.WriteLine("H");
            var alertDialog = new AlertDialog.Builder(Activity);
            alertDialog.SetTitle(TextSource.GetText("DOWNLOAD_PERMISSIONS_TITLE")).SetMessage(TextSource.GetText("DOWNLOAD_PERMISSIONS_BODY"))
                .SetNegativeButton("OK", (s, a) => { });
            AlertDialog alert = alertDialog.Create();
        Activity.RunOnUiThread(() => { alert.Show(); });
        }

        /// <summary>
        /// The body is the exception's own message, while the title and button text are localized.
        /// </summary>
        private static void PermissionsExceptionHandler(FragmentActivity Activity, Exception ex, IMvxLanguageBinder TextSource)
        {
            System.Console.WriteLine("I");
            var alertDialog = new AlertDialog.Builder(Activity);
            alertDialog.SetMessage(ex.Message).SetTitle(TextSource.GetText("DOWNLOAD_PERMISSIONS_TRY_AGAIN_TITLE"))
                .SetNegativeButton(TextSource.GetText("CLIENTUSER_OKBTN"), (s, a) => { });
            AlertDialog alert = alertDialog.Create();
            Activity.RunOnUiThread(() => { alert.Show(); });
        }
    }
}
