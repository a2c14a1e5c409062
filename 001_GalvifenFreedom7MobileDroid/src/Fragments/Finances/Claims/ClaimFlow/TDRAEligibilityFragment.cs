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
        /// Its own layout: the sale and move dates, the appraised value, the origin address, the
        /// dependants' address and the form.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_tdra_eligibility;
    }
}
