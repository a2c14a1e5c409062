/*
 * Shows the confirm-move step inside the main content frame. OnCreateView sets the activity title
 * from the view model, lets the base inflate the ConfirmMoveFragment layout named by FragmentId,
 * and applies a code-side binding set that holds no bindings.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Move
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel),
        Resource.Id.content_frame,
        true,
        int.MinValue,
        int.MinValue,
        int.MinValue,
        int.MinValue,
        int.MinValue,
        null, false, null, "",
        MvvmCross.Platforms.Android.Presenters.Attributes.MvxPopBackStack.Inclusive, false)]
    [Register("galvifen.freedom7.mobile.droid.fragments.move.ConfirmMoveFragment")]
    public class ConfirmMoveFragment : BaseFragment<ConfirmViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The title comes from casting the ConfirmViewModel to ConfirmMoveViewModel, and it is
            // set before the base inflates the layout.
            Activity.Title = ((ConfirmMoveViewModel)ViewModel).Title;

            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var set = this.SetBinding<ConfirmMoveFragment, ConfirmViewModel>();
            set.Apply();

            return view;
        }

        protected override int FragmentId => Resource.Layout.ConfirmMoveFragment;
    }
}
