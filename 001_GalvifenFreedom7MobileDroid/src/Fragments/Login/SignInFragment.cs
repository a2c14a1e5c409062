/*
 * Shows the sign-in screen in the login activity's content frame. After the base view is built, it
 * clears the activity title and adds a password visibility toggle with a custom vector icon to the
 * password field. Back exits the app's task stack instead of returning to an earlier screen.
 */
using Android.App;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using Galvifen.Freedom7.Mobile.Droid.Activities.Login;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Google.Android.Material.TextField;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Login
{
    [MvxFragmentPresentation(typeof(MainLoginViewModel), Resource.Id.content_frame, true)]
    public class SignInFragment : BaseFragment<LoginViewModel>, IBackPressedListener
    {
        /// <summary>
        /// Holds the password TextInputLayout, looked up on each view creation.
        /// </summary>
        TextInputLayout password;
         
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            ShowHamburgerMenu = true;
            // After this call, the title is cleared through a cast to MainLoginActivity. The cast
            // throws if the fragment is ever hosted by a different activity.
            View view = base.OnCreateView(inflater, container, savedInstanceState);
            ((MainLoginActivity)Activity).Title = string.Empty;

            MvxFluentBindingDescriptionSet<SignInFragment, LoginViewModel> set = this.SetBinding<SignInFragment, LoginViewModel>();
            set.Apply();

            password = view.FindViewById<TextInputLayout>(Resource.Id.password_layout);
            // This process-wide flag lets AppCompat load vector drawables from resources. It is
            // switched on just before the vector toggle icon is assigned.
            AppCompatDelegate.CompatVectorFromResourcesEnabled = true;
            // The custom drawable is set before the toggle is enabled, so the toggle appears with
            // this icon and not the default one.
            password.SetPasswordVisibilityToggleDrawable(Resource.Drawable.ic_password_visibility_toggle);
            password.PasswordVisibilityToggleEnabled = true;

            return view;
        }



        protected override int FragmentId => Resource.Layout.login_sign_in;

        /// <summary>
        /// This override only forwards to the base and adds nothing.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
        }

        public override void OnBackPressed()
        {
            BackPressHandled = true;
            // FinishAffinity closes this activity and every activity below it in the task that
            // shares its affinity. Back on sign-in therefore leaves the app.
            Activity.FinishAffinity();
        }
    }

}
