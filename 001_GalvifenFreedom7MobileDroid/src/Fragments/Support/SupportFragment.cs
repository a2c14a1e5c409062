/*
 * Shows the support page in a web view and lets the page upload images. The URL is loaded once, as
 * soon as the view model has one: first from a background task when the view is created, then
 * again on each property change while resumed. File-choose requests from the page, through either
 * the older openFileChooser or OnShowFileChooser, reach one callback. That callback stores the
 * page's value callback in MainActivity.mUploadMessage and starts an image picker on MainActivity,
 * whose result handling must deliver the choice back.
 */
using System;
using System.Threading.Tasks;

using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Webkit;
using Android.Widget;

using AndroidX.AppCompat.App;

using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Support;

using Java.Interop;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Support {
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    public class SupportFragment : BaseFragment<SupportViewModel> {
        protected override int FragmentId => Resource.Layout.fragment_support;
        WebView _webView;
        private static int FILECHOOSER_RESULTCODE = 1;
        private bool _isLoaded;
        private IValueCallback mUploadMessage;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState) {
            Activity.Title = ViewModel.Title;           
            // This screen shows the hamburger menu rather than a back arrow.
            ShowHamburgerMenu = true;
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var bindingSet = this.SetBinding<SupportFragment, SupportViewModel>();
            bindingSet.Apply();

            // Shared by both file-chooser entry points; the accept type and capture arguments are
            // not used.
            System.Action<IValueCallback, Java.Lang.String, Java.Lang.String> callback = (IValueCallback uploadMsg, Java.Lang.String acceptType, Java.Lang.String capture) => {

                // Stored on the activity, so the picker result, which arrives at MainActivity, can
                // reach the page.
                MainActivity.mUploadMessage = uploadMsg;

                // Below API 19 the picker uses ActionGetContent with request code 100; from API 19
                // it uses an openable ActionOpenDocument with request code 1001. MainActivity must
                // handle both codes.
                if ((int)Build.VERSION.SdkInt < 19) {

                    Intent GalIntent = new Intent(Intent.ActionGetContent);
                    GalIntent.SetType("image/*");
                    (Context as MainActivity).StartActivityForResult(Intent.CreateChooser(GalIntent, "File Chooser"), 100);

                    return;
                }
                Intent intent = new Intent(Intent.ActionOpenDocument);
                intent.AddCategory(Intent.CategoryOpenable);
                intent.SetType("image/*");
                (Context as MainActivity).StartActivityForResult(Intent.CreateChooser(intent, "File Chooser"), 1001);

            };
            var webChrome = new FileChooserWebChromeClient(callback);
            _webView = view.FindViewById<WebView>(Resource.Id.fragment_support_web_view);
            // The web view client receives the activity and the view model cast to BaseViewModel.
            var httpViewClient = new HttpViewClient(Activity, ViewModel as ViewModels.Utility.BaseViewModel);
            _webView.SetWebViewClient(httpViewClient);
            _webView.SetWebChromeClient(webChrome);
            // JavaScript and file and content access are turned on for the support page and its
            // uploads.
            _webView.Settings.JavaScriptEnabled = true;
            _webView.Settings.AllowFileAccess = true;
            _webView.Settings.AllowContentAccess = true;
            _webView.Settings.SetSupportZoom(true);

            // Reset on every view creation, so a newly created web view loads the page again.
            _isLoaded = false;
            // Starts off the UI thread, which is why LoadURL posts the actual load back to it.
            Task.Run(async () => {
                await LoadURL();
            });

            return view;
        }

        public override void OnResume() {
            base.OnResume();

            // A URL that arrives after the first attempt is picked up through this subscription,
            // but only while the fragment is resumed.
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        public override void OnPause() {
            base.OnPause();

            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }

        private async Task LoadURL() {

            // Loads the page at most once per web view; if the URL is not yet known, a later property change
            // tries again.
            if (ViewModel.URL == null || _isLoaded == true) {
                return;
            }
            // Set before posting, so another call arriving before the load runs returns early
            // instead of loading twice.
            _isLoaded = true;
            // WebView methods must be called on the UI thread, and this method may run from the
            // background task.
            Activity.RunOnUiThread(() => {
                _webView.LoadUrl(ViewModel.URL);

            });

        }

        /// <summary>
        /// Runs for any property change; LoadURL itself skips the load when the URL is missing or
        /// already loaded.
        /// </summary>
        private async void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            await LoadURL();
        }
    }

    /// <summary>
    /// Passes the web view's file-choose requests to the callback supplied by the fragment.
    /// </summary>
    internal class FileChooserWebChromeClient : WebChromeClient {
        private System.Action<IValueCallback, Java.Lang.String, Java.Lang.String> callback;
        public FileChooserWebChromeClient(System.Action<IValueCallback, Java.Lang.String, Java.Lang.String> callback) {
            this.callback = callback;

        }

        /// <summary>
        /// Export makes this method visible to Java by name, for WebView versions that call
        /// openFileChooser instead of onShowFileChooser.
        /// </summary>
        [Export]
        public void openFileChooser(IValueCallback uploadMsg, Java.Lang.String acceptType, Java.Lang.String capture) {

            callback(uploadMsg, acceptType, capture);
        }

        [return: GeneratedEnum]
        [Register("onShowFileChooser", "(Landroid/webkit/WebView;Landroid/webkit/ValueCallback;Landroid/webkit/WebChromeClient$FileChooserParams;)Z", "GetOnShowFileChooser_Landroid_webkit_WebView_Landroid_webkit_ValueCallback_Landroid_webkit_WebChromeClient_FileChooserParams_Handler")]
        public override bool OnShowFileChooser(Android.Webkit.WebView webView, Android.Webkit.IValueCallback uploadMsg, Android.Webkit.WebChromeClient.FileChooserParams fileChooserParams) {

            try {
                // Newer WebView versions use this path, with no accept type or capture value to
                // pass on.
                callback(uploadMsg, null, null);

            } catch(Exception ex) {

            }
            // Returning true tells the WebView the app will answer through uploadMsg later.
            bool handled = true;
            // Keeps the managed wrappers of the arguments reachable until the method returns.
            GC.KeepAlive(webView);
            GC.KeepAlive(uploadMsg);
            GC.KeepAlive(fileChooserParams);
            return handled;
        }
    }

}
