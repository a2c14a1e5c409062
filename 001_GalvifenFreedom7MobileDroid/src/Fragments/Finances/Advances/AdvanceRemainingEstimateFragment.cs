/*
 * Remaining-estimate screen shown in the main content frame with a back-stack entry. After the
 * base class inflates the layout, it sets the activity title from the view model and applies the
 * fragment's bindings. No menu or list setup is done here.
 */
using Android.Runtime;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using AndroidX.RecyclerView.Widget;
namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Advances
{
    [MvxFragmentPresentation(
        typeof(MainDroidViewModel),
        Resource.Id.content_frame,
        AddToBackStack = true
        )]

    public class AdvanceRemainingEstimateFragment : BaseFragment<AdvanceRemainingEstimateViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            // The title is read once at creation, so later changes to Title do not update the
            // activity.
            Activity.Title = ViewModel.Title;
            var set = this.SetBinding<AdvanceRemainingEstimateFragment, AdvanceRemainingEstimateViewModel>();
            set.Apply();

            return view;
        }

        protected override int FragmentId { get { return Resource.Layout.fragment_advance_remaining_estimate; } }

    }

}
