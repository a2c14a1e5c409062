/*
 * Shows NeedHelpRegistrationViewModel's HTML Text in a WebView, inside the activity that hosts
 * MainRegistrationViewModel, using the same help layout as the login help screen. After the base
 * view is built and an empty binding set is applied, the WebView gets JavaScript and a fixed 100
 * percent text zoom. A PropertyChanged handler reloads the page whenever Text changes to a
 * non-empty value, and the current Text is loaded immediately. The handler is stored so
 * OnDestroyView can detach it.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Options;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Option
{
    [MvxFragmentPresentation(typeof(MainRegistrationViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.option.NeedHelpRegistrationFragment")]
    public class NeedHelpRegistrationFragment : BaseFragment<NeedHelpRegistrationViewModel>
    {
        /// <summary>
        /// Stored so that OnDestroyView removes the very delegate instance that OnCreateView
        /// attached.
        /// </summary>
        private System.ComponentModel.PropertyChangedEventHandler _viewModelPropertyChanged;
        private WebView _webView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Activity.Title = ViewModel.Title;

            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var set = this.SetBinding<NeedHelpRegistrationFragment, NeedHelpRegistrationViewModel>();
            set.Apply();

            _webView = view.FindViewById<WebView>(Resource.Id.NeedHelpWebView);
            HttpViewClient client = new HttpViewClient(Activity, ViewModel);
            _webView.SetWebViewClient(client);
            _webView.Settings.JavaScriptEnabled = true;
            _webView.Settings.TextZoom = 100;

            _viewModelPropertyChanged = (s, e) =>
            {
                // Only the literal name "Text" triggers a reload; a null or empty value leaves the
                // previously loaded page in place.
                if (e.PropertyName == "Text")
                {
                    if (!string.IsNullOrEmpty(ViewModel.Text))
                    {
                        _webView.LoadData(ViewModel.Text, "text/html", "Unicode");
                    }
                }
            };
            ViewModel.PropertyChanged += _viewModelPropertyChanged;
            // Needed for text set before the handler was attached, since that value will never
            // raise a change event.
            if (!string.IsNullOrEmpty(ViewModel.Text))
            {
                _webView.LoadData(ViewModel.Text, "text/html", "Unicode");
            }

            return view;
        }

        public override void OnDestroyView()
        {
            ViewModel.PropertyChanged -= _viewModelPropertyChanged;
            base.OnDestroyView();
        }

        protected override int FragmentId => Resource.Layout.fragment_option_help;
    }

}
