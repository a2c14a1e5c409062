/*
 * Drives a WebView's loading lifecycle for a view model: it marks the view model busy while a page
 * loads and handles lost connectivity and load errors. Navigation and resource loads are checked
 * against Xamarin.Essentials connectivity, and without internet access the user is logged out
 * through LogOut. LogOut asks the last opened view model to log out. If that throws, it closes all
 * opened view models and navigates to the login screen. Web errors are split by their description:
 * one is only logged, a reset connection redirects to the dashboard, and the rest log out.
 */
using System.Threading.Tasks;
using Android.Webkit;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using MvvmCross;
using MvvmCross.Localization;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Xamarin.Essentials;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Utility
{
    public class HttpViewClient : WebViewClient
    {
        /// <summary>
        /// Each access builds a new binder.
        /// </summary>
        public IMvxLanguageBinder TextSource => new MvxLanguageBinder(null, null);

        private readonly FragmentActivity _activity;
        private BaseViewModel _viewModel;

        public HttpViewClient(FragmentActivity activity, BaseViewModel viewModel = null)
        {
            _activity = activity;
            _viewModel = viewModel;
        }   
        
        /// <summary>
        /// A call that passes only an activity binds to this overload rather than to the one with
        /// an optional parameter. _viewModel therefore stays null, and every busy-flag step is
        /// skipped.
        /// </summary>
        public HttpViewClient(FragmentActivity activity)
        {
            _activity = activity;
        }

        public override void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon)
        {
            if (_viewModel != null)
            {
                _viewModel.IsBusy = true;
            }
            base.OnPageStarted(view, url, favicon);
        }

        /// <summary>
        /// Clears the busy flag set in OnPageStarted, checking first that it is still set.
        /// </summary>
        public override void OnPageFinished(WebView view, string url)
        {
            if (_viewModel != null)
            {
                if (_viewModel.IsBusy)
                {
                    _viewModel.IsBusy = false;
                }
            }
            base.OnPageFinished(view, url);
        }

        /// <summary>
        /// Returning true stops the WebView from loading the URL, so offline navigation is
        /// cancelled and LogOut runs unawaited with a fixed message.
        /// </summary>
        public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                return base.ShouldOverrideUrlLoading(view, request);
            }
            else
            {
                Analytics.TrackEvent($"NotConnectedLogout: {view.Title}");
                _ = LogOut("Unable to connect due to Network Access");
                return true;
            }
        }

        /// <summary>
        /// As an async void override, this method is not awaited by the WebView, which carries on
        /// while LogOut runs.
        /// </summary>
        public override async void OnLoadResource(WebView view, string url)
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                base.OnLoadResource(view, url);
            }
            else
            {
                Analytics.TrackEvent($"NotConnectedLogout: {view.Title}");
                await LogOut();
            }
        }

        private async Task LogOut(string message = null)
        {
            // The busy flag is reset first, so the loading state is cleared before the logout
            // starts.
            try
            {
                if (_viewModel != null)
                {
                    if (_viewModel.IsBusy)
                    {
                        _viewModel.IsBusy = false;
                    }
                }
                IMvxViewModel vm;

                // The last entry in the opened view models list is the one that performs the
                // logout.
                if (ViewModelManager._openedViewModels.Count != 0)
                {
                    vm = ViewModelManager._openedViewModels[ViewModelManager._openedViewModels.Count - 1];
                }
                else
                {
                    vm = ViewModelManager._openedViewModels[0];
                }

                var baseVM = vm as BaseViewModel;
                await baseVM.LogOut(message);
            }
            catch (System.Exception ex)
            {
                // Any failure in the normal logout is recorded and replaced by a forced reset:
                // close every opened view model while tolerating errors there, then navigate to
                // login.
                Crashes.TrackError(ex);
                try
                {
                    await ViewModelManager.CloseAllOpenedViewModels();
                }
                catch (System.Exception ex1)
                {
                    Crashes.TrackError(ex1);
                }
                await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<ViewModels.ViewModels.Authentication.LoginViewModel>();
            }
        }

        public override async void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error)
        {
            // Descriptions are compared as exact strings, so only these two texts avoid a logout.
            if (error.Description == "net::ERR_CONNECTION_RESET")
            {
                Analytics.TrackEvent($"LogoutAvoided: {view.Title} {error.Description}");
                System.Console.WriteLine($"LogoutAvoided: {view.Title} {error.Description}");
                var alertDialog = new AlertDialog.Builder(view.Context);
                alertDialog
                        .SetTitle(TextSource.GetText("DOWNLOAD_PERMISSIONS_TITLE"))
                        .SetMessage(TextSource.GetText("DOWNLOAD_PERMISSIONS_EXPLANATION"))
                        .SetNegativeButton(TextSource.GetText("CLIENTUSER_OKBTN"), (s, a) => { });
                AlertDialog alert = alertDialog.Create();
                alert.Show();
                // The PDF-viewing setting is switched off before the app returns to the dashboard.
                Services.Helpers.AppSettings.CanViewPDFsBool = false;
                await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<ViewModels.ViewModels.Dashboard.DashboardViewModel>();
            }
            else if (error.Description == "net::ERR_FAILED")
            {
                Analytics.TrackEvent($"LogoutAvoided: {view.Title} {error.Description}");
                System.Console.WriteLine($"LogoutAvoided: {view.Title} {error.Description}");
            }
            else
            {
                // Any other error description logs the user out and passes the description on as
                // the logout message.
                Analytics.TrackEvent($"ExceptionLogout: {view.Title} {error.Description}");
                System.Console.WriteLine($"ExceptionLogout: {view.Title} {error.Description}");
                await LogOut(error.Description);
            }
        }

        /// <summary>
        /// HTTP error responses only show a dialog with the status code and reason phrase and are
        /// logged; no logout or navigation happens here.
        /// </summary>
        public override async void OnReceivedHttpError(WebView view, IWebResourceRequest request, WebResourceResponse errorResponse)
        {
            var alertDialog = new AlertDialog.Builder(view.Context);
            alertDialog
                    .SetTitle(TextSource.GetText("_MOBILE_ADVANCES_ERROR"))
                    .SetMessage($"{errorResponse.StatusCode.ToString()}: {errorResponse.ReasonPhrase}")
                    .SetNegativeButton(TextSource.GetText("CLIENTUSER_OKBTN"), (s, a) => { });
            AlertDialog alert = alertDialog.Create();
            alert.Show();
            Analytics.TrackEvent($"ExceptionLogout: {view.Title} {errorResponse.StatusCode.ToString()} : {errorResponse.ReasonPhrase}");
            System.Console.WriteLine($"ExceptionLogout: {view.Title} {errorResponse.StatusCode.ToString()} : {errorResponse.ReasonPhrase}");
        }

        public override void OnReceivedSslError(WebView view, SslErrorHandler handler, Android.Net.Http.SslError error)
        {
            Analytics.TrackEvent($"ExceptionLogout: {view.Title}");
            System.Console.WriteLine($"ExceptionLogout: {view.Title}");
            // Cancelling the handler stops the load instead of continuing past the certificate
            // error, and no dialog or logout follows.
            handler.Cancel();
        }

    }
}
