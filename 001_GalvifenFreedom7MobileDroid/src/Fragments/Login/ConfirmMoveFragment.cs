/*
 * Shows the confirm-move step of registration in the registration activity's content frame. It
 * builds the view through BaseFragment using the login_confirm_move layout, copies the view
 * model's title to the activity, and applies an empty binding set.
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
    public class ConfirmMoveFragment : BaseFragment<ConfirmMoveViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);
            // The title is copied once, after the base view is created, and it is not bound. A
            // later change to ViewModel.Title does not reach the activity until the view is
            // created again.
            Activity.Title = ViewModel.Title;

            MvxFluentBindingDescriptionSet<ConfirmMoveFragment, ConfirmMoveViewModel> set = this.SetBinding<ConfirmMoveFragment, ConfirmMoveViewModel>();
            set.Apply();
            return view;
        }

        protected override int FragmentId => Resource.Layout.login_confirm_move;
    }
}
