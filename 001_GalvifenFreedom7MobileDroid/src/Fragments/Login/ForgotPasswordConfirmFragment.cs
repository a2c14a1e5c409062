/*
 * Shows the forgot-password waiting screen in the registration content frame. Unlike the
 * confirm-move screen, it enables the hamburger menu and sets the activity title from the view
 * model before the base builds the login_forgot_password_wait view.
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
    public class ForgotPasswordConfirmFragment : BaseFragment<ForgotPasswordConfirmViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Both the hamburger flag and the title are assigned before base.OnCreateView. The
            // flag's value is therefore already set while the base method runs. ViewModel must be
            // available this early, because its Title is read here.
            ShowHamburgerMenu = true;
            Activity.Title = ViewModel.Title;
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            MvxFluentBindingDescriptionSet<ForgotPasswordConfirmFragment, ForgotPasswordConfirmViewModel> set = this.SetBinding<ForgotPasswordConfirmFragment, ForgotPasswordConfirmViewModel>();
            set.Apply();
            return view;
        }

        protected override int FragmentId => Resource.Layout.login_forgot_password_wait;
    }
}
