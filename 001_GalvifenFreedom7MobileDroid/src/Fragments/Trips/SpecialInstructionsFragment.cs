/*
 * Shows the special instructions editor in the main activity's content_frame and on the back
 * stack. OnCreateView inflates through the base class and then copies the view model's title to
 * the activity. Unlike HelpFragment or SupplierDetailsFragment, it calls no SetBinding.
 */
using Android.OS;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Trips
{
    /// <summary>
    /// Writes a trip's special instructions; saving hands them back to the trip being edited.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    public class SpecialInstructionsFragment : BaseFragment<SpecialInstructionsViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            // Set after the base call, as in FSASubmissionFragment.
            Activity.Title = ViewModel.Title;
            return view;
        }

        protected override int FragmentId => Resource.Layout.fragment_special_instructions;
    }
}
