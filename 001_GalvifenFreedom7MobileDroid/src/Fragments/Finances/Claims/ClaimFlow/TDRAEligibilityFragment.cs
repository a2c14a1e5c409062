using Android.Runtime;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Eligibility step for this claim type. Attaching documents is handled by
    /// DocumentPickerFragment.
    /// </summary>
    [MvxFragmentPresentationAttribute(typeof(MainClaimFlowViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.TDRAEligibilityFragment")]
    public class TDRAEligibilityFragment : DocumentPickerFragment<TDRAEligibilityViewModel>
    {
        /// <summary>
        /// It reuses the home-sale eligibility layout of RtfsEligibilityFragment, so its binding
        /// names must match TDRAEligibilityViewModel.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_rtfs_eligibility;
    }
}
