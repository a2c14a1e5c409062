/*
 * Base fragment that shows a view model's remote HTML page in a WebView and handles the files that
 * page offers for download. OnCreateView wires up the WebView and starts LoadURL on a background
 * thread. LoadURL checks connectivity, probes the session through IsTokenExpired, fetches the HTML
 * with the current language and access token, then hands it to the WebView on the UI thread.
 * WebView downloads reach WebView_Download only while the fragment is resumed. They either open in
 * an online viewer through LoadPDF or are saved after a storage permission check. Failed loads and
 * forbidden probes end in LogOut.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Linq;
using System.Net.Http;
using System.Net.Mime;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.Droid.Helpers;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Utility;
using Galvifen.Freedom7.Mobile.Services;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Exceptions;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.KnowlegeCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Plugin.Messenger;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Essentials;
using Android.Webkit;
using MvvmCross;
using MvvmCross.Navigation;
using Environment = Android.OS.Environment;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.KnowlegeCenter
{
    public abstract class KCFragment<TViewModel> : BaseFragment<TViewModel> where TViewModel : KCViewModel
    {
        /// <summary>
        /// Set in OnCreateView and used afterwards by the loaders and by the resume and pause
        /// handlers, so none of them may run before the view is created.
        /// </summary>
        protected WebView webView;

        protected abstract int WebViewId { get; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            ((Activity)Activity).Title = ViewModel.Title;
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            webView = view.FindViewById<WebView>(WebViewId);
            HttpViewClient viewClient = new HttpViewClient(Activity, ViewModel);

            webView.SetWebViewClient(viewClient);
            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.SetSupportZoom(true);

            // The load is started but not awaited, so the view is returned at once. LoadURL must
            // therefore marshal every WebView call back to the UI thread itself.
            Task.Run(() => LoadURL());

            return view;
        }

        private async Task LoadURL()
        {
            // Without internet access the user is logged out rather than shown an empty page.
            if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await LogOut("NotConnectedLogout");
                return;
            }
            
            // A forbidden response here has already triggered logout, so the load stops. Other
            // probe failures return false and the load goes on.
            bool isTokenExpired = await IsTokenExpired();

            if (isTokenExpired == true)
            {
                return;
            }

            string anchor = "";
            if (ViewModel.URL.Contains('#'))
            {
                // Only the part from the last '#' is kept. For example, "guide.html#faq" gives
                // "#faq", which is later appended to the base URL.
                anchor = ViewModel.URL.Substring(ViewModel.URL.LastIndexOf('#'));
            }

            string htmlString = "";
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    // Both headers go on every request from this client. The access token is sent
                    // as the raw Authorization value.
                    client.DefaultRequestHeaders.Add("Accept-Language", AppSettings.CurrentLanguage.ToString());
                    client.DefaultRequestHeaders.Add(nameof(HttpRequestHeader.Authorization), AppSettings.AccessToken);
                    
                    // This call waits synchronously. That is acceptable only because LoadURL runs
                    // off the UI thread, whether started by Task.Run here or through LoadPDF.
                    htmlString = client.GetStringAsync(ViewModel.URL).Result;
                    // Rewrites tags that end in a bare download attribute. For example, <a
                    // href="a.pdf" download> becomes <a href="a.pdf" charset="UTF-8">, so such
                    // links are no longer marked for download. Only the exact text " download>"
                    // matches.
                    htmlString = htmlString.Replace(" download>", " charset=\"UTF-8\">");
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: " + e.Message);
                // Any fetch failure, such as an HTTP error status or a timeout, logs the user out,
                // and the exception message is passed on as the login message.
                await LogOut(e.Message);
                return;
            }

            Activity.RunOnUiThread(() =>
            {
                // The HTML is loaded as data with a fixed base URL plus the anchor, so relative
                // links resolve and the page can jump to the fragment. A null mime type and a null
                // history URL are passed.
                webView.LoadDataWithBaseURL("https://guide.example" + anchor, htmlString, null, "UTF-8", null);
            });
        }

        /// <summary>
        /// Opens a file link in an embedded online viewer. Any other URL causes the
        /// knowledge-center page to be fetched again.
        /// </summary>
        private async Task LoadPDF(string url)
        {
            Console.WriteLine(url);
            if (url.Contains("download=true") || url.Contains(".pdf"))
            {
                Activity.RunOnUiThread(() =>
                {
                    webView.Settings.JavaScriptEnabled = true;

                    if (!url.Contains("https://drive.google.com/viewerng"))
                    {
                        // The original link is percent-escaped into the viewer's url parameter.
                        // For example, "a.pdf?x=1" becomes "a.pdf%3Fx%3D1". URLs that already
                        // point at the viewer are left as they are, so they are not wrapped twice.
                        url = "https://drive.google.com/viewerng/viewer?embedded=true&url=" + Uri.EscapeDataString(url);
                    }


                    webView.LoadUrl(url);
                });
            }
            else
            {
                await LoadURL();
            }
        }


        /// <summary>
        /// Uses a task-list request for the current move as a session probe and discards the
        /// result. It returns true only on HTTP 403, after logging out. Other server errors are
        /// stored in ServiceError, and all other failures are just logged.
        /// </summary>
        private async Task<bool> IsTokenExpired()
        {
            IHttpService httpService = Mvx.IoCProvider.Resolve<IHttpService>();
            string getUrl = UrlConstants.GetTasks(AppSettings.CurrentMove.MoveId);

            try
            {
                var tasks = await httpService.Get<IEnumerable<Services.DTO.Tasks.TaskModel>>(getUrl);
            }
            catch (ServerResponseErrorException e)
            {
                Console.WriteLine("ServerResponseErrorException: " + e.Message);
                if (e.HttpStatusCode == System.Net.HttpStatusCode.Forbidden)
                {
                    await LogOut(e.Message);
                    return true;
                }
                else
                {
                    ServiceError = new KeyValuePair<string, string>("HTTP Request Error", e.Message);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: " + e.Message);
            }

            return false;
        }

        /// <summary>
        /// Records an analytics event when a message is given, removes the stored access tokens,
        /// and navigates to login with the message. IsTokenExpired is passed as false on every
        /// path.
        /// </summary>
        private Task LogOut(string message = null)
        {
            if (message != null)
            {
                Analytics.TrackEvent($"ExceptionLogout: {ViewModel.Title} {message}");
            }
            var navigationParams = new LoginParameter
            {
                IsTokenExpired = false,
                Message = message
            };
            IAuthTokenStorageService authTokenStorageService = Mvx.IoCProvider.Resolve<IAuthTokenStorageService>();
            authTokenStorageService.RemoveAccessTokens();

            IMvxNavigationService _navigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
            return _navigationService.Navigate<LoginViewModel, LoginParameter>(navigationParams);
        }

        public override void OnResume()
        {
            base.OnResume();
            // Subscribing here and unsubscribing in OnPause keeps exactly one handler attached
            // while the fragment is visible. Subscribing elsewhere without the matching removal
            // would make downloads fire more than once.
            webView.Download += WebView_Download;
        }

        public override void OnPause()
        {
            base.OnPause();
            webView.Download -= WebView_Download;
        }

        private async void WebView_Download(object sender, DownloadEventArgs e)
        {
            bool isTokenExpired = await IsTokenExpired();

            if (isTokenExpired == true)
            {
                return;
            }

            // The fallback name is used when the download has no Content-Disposition header or the
            // header cannot be parsed.
            var fileName = "GALVIFEN";
            if(string.IsNullOrEmpty(e.ContentDisposition) == false)
            {
                try
                {
                    var contentDisposition = new ContentDisposition(e.ContentDisposition);
                    // The header's file name is URL-decoded. For example, "My%20Guide.pdf" becomes
                    // "My Guide.pdf".
                    fileName = WebUtility.UrlDecode(contentDisposition.FileName);
                }
                catch (FormatException ex)
                {
                    // A malformed header keeps the fallback name.
                    Console.WriteLine("Exception: " + ex.Message);
                }
            }
            var mimetype = e.Mimetype;
            // When the app setting allows viewing PDFs, the file is opened in the viewer instead
            // of being saved, so no storage permission is requested.
            if (AppSettings.CanViewPDFsBool)
            {
                await Task.Run(() => LoadPDF(e.Url));
                return;
            }
            try
            {
                // Check if we have the permission
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
                if (status != PermissionStatus.Granted)
                {
                    if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Storage))
                    {
                        Console.WriteLine("Permission Requested");
                        Analytics.TrackEvent("SelectAction: KCFileDownload");
                    }

                    // The status is updated only if the result contains the storage entry.
                    // Otherwise the earlier, ungranted status is kept.
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                    if (results.ContainsKey(Permission.Storage))
                    {
                        status = results[Permission.Storage];
                    }
                }

                if (status == PermissionStatus.Granted)
                {
                    // Saving is delegated to the helper, together with the Activity and view model
                    // it needs, the decoded file name and the reported mime type.
                    FileSystemHelper.DownloadFile(e.Url, fileName, Activity, ViewModel, mimetype);

                }
                else if (status == PermissionStatus.Unknown)
                {
                    Console.WriteLine("G");
                    // Unknown status gets a retry prompt. The dialog is built here and shown on
                    // the UI thread, because this handler can resume on another thread after its
                    // awaits.
                    AlertDialog.Builder mBuilder = new AlertDialog.Builder(Context);
                    mBuilder.SetTitle("Permission Status Unknown");
                    mBuilder.SetMessage("Please try again");
                    mBuilder.SetNegativeButton("OK", (s, a) =>
                    {
                        // Do nothing
                    });
                    AlertDialog alert = mBuilder.Create();
                    Activity.RunOnUiThread(() =>
                    {
                        alert.Show();
                    });
                }
                else if (status == PermissionStatus.Denied || status == PermissionStatus.Disabled || status == PermissionStatus.Restricted)
                {
                    Console.WriteLine("H");
                    AlertDialog.Builder mBuilder = new AlertDialog.Builder(Context);
                    mBuilder.SetTitle("Storage Permission Needed");
                    mBuilder.SetMessage("To download this file, you have to grant Storage Permissions in your Settings for the GALVIFENGuide app.");
                    mBuilder.SetNegativeButton("OK", (s, a) =>
                    {
                        // Do nothing
                    });
                    AlertDialog alert = mBuilder.Create();
                    Activity.RunOnUiThread(() =>
                    {
                        alert.Show();
                    });
                }
            }
            catch (Exception ex)
            {
                // Any failure during the permission flow or the save is shown to the user with a
                // localized title and button.
                AlertDialog.Builder mBuilder = new AlertDialog.Builder(Context);
                mBuilder.SetMessage(ex.Message);
                mBuilder.SetTitle(TextSource.GetText("DOWNLOAD_PERMISSIONS_TRY_AGAIN_TITLE"));
                mBuilder.SetNegativeButton(TextSource.GetText("CLIENTUSER_OKBTN"), (s, a) =>
                {
                    // Do nothing
                });
                AlertDialog alert = mBuilder.Create();
                Activity.RunOnUiThread(() =>
                {
                    alert.Show();
                });
            }  
        }
    }
}
