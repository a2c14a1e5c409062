/*
 * Shows the forgot-password form with an embedded reCAPTCHA page. After the base view is built,
 * the web view gets an HttpViewClient that shares the activity and view model, JavaScript, fixed
 * text zoom and a RecaptchaService bridge. Only after that setup does it load
 * ViewModel.RecaptchaUrl. A Back press is sent to the view model's left-navigation command instead
 * of the default back behaviour.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Webkit;
using AndroidX.AppCompat.Widget;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.Droid.Helpers;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Login
{
    [MvxFragmentPresentation(typeof(MainRegistrationViewModel), Resource.Id.content_frame, true)]
    public class ForgotPasswordFragment : BaseFragment<ForgotPasswordViewModel>, IBackPressedListener
    {
        /// <summary>
        /// Holds the reCAPTCHA web view found in the inflated layout. It is set on every
        /// OnCreateView.
        /// </summary>
        private WebView _recaptchaWebView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            ShowHamburgerMenu = true;
            Activity.Title = ViewModel.Title;
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            MvxFluentBindingDescriptionSet<ForgotPasswordFragment, ForgotPasswordViewModel> set = this.SetBinding<ForgotPasswordFragment, ForgotPasswordViewModel>();
            set.Apply();

            _recaptchaWebView = view.FindViewById<WebView>(Resource.Id.forgot_password_recaptcha_web);
            var client = new HttpViewClient(Activity, ViewModel);
            _recaptchaWebView.SetWebViewClient(client);
            // JavaScript must be on for the reCAPTCHA page to run its script and reach the
            // injected bridge object.
            _recaptchaWebView.Settings.JavaScriptEnabled = true;
            // Fixes page text scaling at 100 percent.
            _recaptchaWebView.Settings.TextZoom = 100;
            // Exposes a RecaptchaService instance to page script as the global object
            // "RecaptchaService". It is added before LoadUrl because an injected object only
            // becomes visible to pages loaded after it is added.
            _recaptchaWebView.AddJavascriptInterface(new RecaptchaService(Context), "RecaptchaService");
            _recaptchaWebView.LoadUrl(ViewModel.RecaptchaUrl);

            return view;
        }

        protected override int FragmentId => Resource.Layout.login_forgot_password;

        public override void OnBackPressed()
        {
            // Sets BackPressHandled to mark the press as consumed. The view model's
            // left-navigation command then runs, with the view model itself as the parameter.
            BackPressHandled = true;
            ViewModel.LeftNavigationClickCommand.Execute(ViewModel);
        }
    }
}
