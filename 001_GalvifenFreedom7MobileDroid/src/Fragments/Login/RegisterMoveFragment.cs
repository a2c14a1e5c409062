/*
 * Shows the register-move step in the registration activity's content frame. It creates the
 * login_register_move view through BaseFragment, copies the view model's title to the activity
 * once, and applies an empty binding set.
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
    public class RegisterMoveFragment : BaseFragment<RegisterMoveViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);
            // Runs after the base view exists. The title is a one-time copy and is not bound, so
            // later changes to ViewModel.Title are not shown.
            Activity.Title = ViewModel.Title;

            MvxFluentBindingDescriptionSet<RegisterMoveFragment, RegisterMoveViewModel> set = this.SetBinding<RegisterMoveFragment, RegisterMoveViewModel>();
            set.Apply();
            return view;
        }

        protected override int FragmentId => Resource.Layout.login_register_move;
    }
}
