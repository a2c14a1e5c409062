/*
 * Shows the reverse dual residence eligibility step as a DocumentPickerFragment with its own
 * fragment_rtdra_eligibility layout. It uses the short attribute form, so MainClaimFlowViewModel
 * hosts it in content_frame and adds it to the back stack with default caching.
 */
using Android.Runtime;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Eligibility step of the reverse dual residence assistance claim.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainClaimFlowViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.RTDRAEligibilityFragment")]
    public class RTDRAEligibilityFragment : DocumentPickerFragment<RTDRAEligibilityViewModel>
    {
        /// <summary>
        /// No other shown step returns this layout, so it can change without affecting them.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_rtdra_eligibility;
    }
}
