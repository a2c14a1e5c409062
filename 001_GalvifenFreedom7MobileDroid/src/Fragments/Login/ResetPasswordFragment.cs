/*
 * Shows the reset-password screen in the registration content frame. The hamburger menu is turned
 * on before the base builds the login_reset_password view. The activity title is copied from the
 * view model afterwards.
 */
using Android.OS;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Login
{
    [MvxFragmentPresentation(typeof(MainRegistrationViewModel), Resource.Id.content_frame, true)]
    public class ResetPasswordFragment : BaseFragment<ResetPasswordViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Set before base.OnCreateView so the flag already holds true while the base method
            // runs. The title, in contrast, is assigned only after the base call.
            ShowHamburgerMenu = true;
            View view = base.OnCreateView(inflater, container, savedInstanceState);
            Activity.Title = ViewModel.Title;

            MvxFluentBindingDescriptionSet<ResetPasswordFragment, ResetPasswordViewModel> set = this.SetBinding<ResetPasswordFragment, ResetPasswordViewModel>();
            set.Apply();

            return view;
        }

        protected override int FragmentId => Resource.Layout.login_reset_password;
    }
}
