/*
 * Binds the reverse dual residence assistance overview view model to a layout and shows it in the
 * claim flow host's content frame, added to the back stack. It attaches no documents, so it
 * derives from BaseFragment.
 */
using Android.Runtime;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Overview step of the reverse dual residence assistance claim, on the shared overview layout.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainClaimFlowViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.RTDRAOverviewFragment")]
    public class RTDRAOverviewFragment : BaseFragment<RTDRAOverviewViewModel>
    {
        /// <summary>
        /// Other overview steps use this layout too, so its binding names must match
        /// RTDRAOverviewViewModel.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_rta_overview;
    }
}
