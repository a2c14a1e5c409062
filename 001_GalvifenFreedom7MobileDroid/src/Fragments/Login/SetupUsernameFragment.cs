/*
 * Shows the account setup step where the user enters and confirms an email with a reCAPTCHA check,
 * backed by RegisterEmailViewModel. The order is: hamburger flag and title, base view, reCAPTCHA
 * web view set up and loaded from ViewModel.RecaptchaUrl, then the email and confirm-email fields
 * get this fragment as their selection callback. Those callbacks refuse the action mode, so
 * neither field offers a cut, copy or paste menu. A Back press is routed to the view model's
 * left-navigation command.
 */
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.Droid.Helpers;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Android.Text.Method;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Login
{
    [MvxFragmentPresentation(typeof(MainRegistrationViewModel), Resource.Id.content_frame, true)]
    public class SetupUsernameFragment : BaseFragment<RegisterEmailViewModel>, IBackPressedListener, Android.Views.ActionMode.ICallback
    {
        private WebView _recaptchaWebView;
        private EditText _email;
        private EditText _confirmEmail;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Both are set before base.OnCreateView, so they are already in place while the base
            // view is built.
            ShowHamburgerMenu = true;
            Activity.Title = ViewModel.Title;
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            MvxFluentBindingDescriptionSet<SetupUsernameFragment, RegisterEmailViewModel> set = this.SetBinding<SetupUsernameFragment, RegisterEmailViewModel>();
            set.Apply();

            _recaptchaWebView = view.FindViewById<WebView>(Resource.Id.recaptcha_web);
            var client = new HttpViewClient(Activity, ViewModel);
            _recaptchaWebView.SetWebViewClient(client);
            // The reCAPTCHA page needs JavaScript to render and to call the bridge object injected
            // below.
            _recaptchaWebView.Settings.JavaScriptEnabled = true;
            _recaptchaWebView.Settings.TextZoom = 100;
            // The bridge is added before LoadUrl, because injected objects appear only to pages
            // loaded afterwards. Page script reaches it as the global "RecaptchaService".
            _recaptchaWebView.AddJavascriptInterface(new RecaptchaService(Context), "RecaptchaService");
            _recaptchaWebView.LoadUrl(ViewModel.RecaptchaUrl);
            // The ids email and confirmEmail must exist in login_setup_username. Otherwise the
            // callback assignments below throw on a null field.
            _email = view.FindViewById<EditText>(Resource.Id.email);
            _confirmEmail = view.FindViewById<EditText>(Resource.Id.confirmEmail);
            _email.CustomSelectionActionModeCallback = this;
            _confirmEmail.CustomSelectionActionModeCallback = this;
            return view;
        }

        public override void OnBackPressed()
        {
            // Marks the press as handled and hands it to the view model's left-navigation command,
            // passing the view model as the parameter.
            BackPressHandled = true;
            ViewModel.LeftNavigationClickCommand.Execute(ViewModel);
        }

        public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
        {
            return false;
        }

        /// <summary>
        /// Returning false aborts the selection action mode, so long-pressing either email field
        /// shows no selection menu.
        /// </summary>
        public bool OnCreateActionMode(ActionMode mode, IMenu menu)
        {
            return false;
        }

        public void OnDestroyActionMode(ActionMode mode)
        {
        }

        /// <summary>
        /// Only called on a mode that was created, which this class never allows.
        /// </summary>
        public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
        {
            return false;
        }

        protected override int FragmentId => Resource.Layout.login_setup_username;
    }
}
