/*
 * Shows the password-setup step and blocks the text-selection action menu on the password and
 * confirm-password fields. After the base view is inflated, this fragment becomes the custom
 * selection callback of both fields. Its callback methods refuse to start the action mode, so
 * selecting text in either field opens no cut, copy or paste menu.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Login
{
    [MvxFragmentPresentation(typeof(MainRegistrationViewModel), Resource.Id.content_frame, true)]
    public class SetupPasswordFragment : BaseFragment<SetupPasswordViewModel>, Android.Views.ActionMode.ICallback
    {
        private EditText _password;
        private EditText _confirmPassword;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);
            Activity.Title = ViewModel.Title;

            MvxFluentBindingDescriptionSet<SetupPasswordFragment, SetupPasswordViewModel> set = this.SetBinding<SetupPasswordFragment, SetupPasswordViewModel>();
            set.Apply();

            // Both lookups need the ids password and confirm_password in login_setup_password. If
            // either is missing, FindViewById returns null and the callback assignment below
            // throws.
            _password = view.FindViewById<EditText>(Resource.Id.password);
            _confirmPassword = view.FindViewById<EditText>(Resource.Id.confirm_password);
            // One callback instance serves both fields, so both behave the same.
            _password.CustomSelectionActionModeCallback = this;
            _confirmPassword.CustomSelectionActionModeCallback = this;
            return view;
        }

        protected override int FragmentId => Resource.Layout.login_setup_password;

        public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
        {
            return false;
        }

        /// <summary>
        /// Returning false makes Android abort the action mode, so no selection menu is created for
        /// either field.
        /// </summary>
        public bool OnCreateActionMode(ActionMode mode, IMenu menu)
        {
            return false;
        }

        public void OnDestroyActionMode(ActionMode mode)
        {
        }

        /// <summary>
        /// Only reached for a mode that exists. Because creation is refused, this reports no
        /// change.
        /// </summary>
        public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
        {
            return false;
        }
    }
}
