/*
 * Hosts PrivacyPolicyViewModel in the content frame of the activity for MainDroidViewModel and
 * renders its Text as HTML in a WebView. OnCreateView sets the title, builds the privacy policy
 * layout through the base fragment, applies an empty binding set and configures the WebView. It
 * then attaches a PropertyChanged handler that loads Text whenever that property changes to a
 * non-empty value. The stored handler is detached in OnDestroyView.
 */
using Android.Runtime;
using Android.Webkit;
using Android.Views;
using Android.OS;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.Constants;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Options;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Binding.BindingContext;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Option
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.option.PrivacyPolicyFragment")]
    public class PrivacyPolicyFragment : BaseFragment<PrivacyPolicyViewModel>
    {
        /// <summary>
        /// Kept so OnDestroyView can unsubscribe the same delegate instance; without it the view
        /// model would keep a reference to this fragment.
        /// </summary>
        private System.ComponentModel.PropertyChangedEventHandler _viewModelPropertyChanged;
        private WebView _webView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Activity.Title = ViewModel.Title;

            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var set = this.SetBinding<PrivacyPolicyFragment, PrivacyPolicyViewModel>();
            set.Apply();

            // Uses the same view id as the help screens, so the privacy policy layout must declare
            // a WebView with that id.
            _webView = view.FindViewById<WebView>(Resource.Id.NeedHelpWebView);
            HttpViewClient client = new HttpViewClient(Activity, ViewModel);
            _webView.SetWebViewClient(client);
            _webView.Settings.JavaScriptEnabled = true;
            _webView.Settings.TextZoom = 100;

            _viewModelPropertyChanged = (s, e) =>
            {
                // Reacts only to the property named "Text"; a null or empty value keeps whatever
                // page is already shown.
                if (e.PropertyName == "Text")
                {
                    if (!string.IsNullOrEmpty(ViewModel.Text))
                    {
                        _webView.LoadData(ViewModel.Text, "text/html", "Unicode");
                    }
                }
            };
            ViewModel.PropertyChanged += _viewModelPropertyChanged;

            return view;
        }

        public override void OnDestroyView()
        {
            ViewModel.PropertyChanged -= _viewModelPropertyChanged;
            base.OnDestroyView();
        }

        protected override int FragmentId => Resource.Layout.fragment_privacy_policy;
    }

}
