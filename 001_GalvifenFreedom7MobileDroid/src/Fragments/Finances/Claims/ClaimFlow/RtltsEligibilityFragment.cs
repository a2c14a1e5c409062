/*
 * Declares the eligibility screen for RtltsEligibilityViewModel, shown in content_frame of the
 * MainClaimFlowViewModel host and added to the back stack. DocumentPickerFragment is the base it
 * shares with the expense screens.
 */
using Android.Runtime;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Eligibility step of the long-term storage return trip claim.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainClaimFlowViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.RtltsEligibilityFragment")]
    public class RtltsEligibilityFragment : DocumentPickerFragment<RtltsEligibilityViewModel>
    {
        /// <summary>
        /// fragment_eligibility is the layout inflated for this screen; its bindings must match
        /// RtltsEligibilityViewModel.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_eligibility;
    }
}
