/*
 * Binds HSSubmitClaimViewModel, from the SubmitClaim namespace, to a ClaimSubmitFragment rather
 * than a DocumentPickerFragment. It is shown in content_frame of MainClaimFlowViewModel's activity
 * and added to the back stack.
 */
using Android.Runtime;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Submit step of the home sale claim flow, like HPSubmitClaimFragment.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainClaimFlowViewModel), Resource.Id.content_frame, AddToBackStack = true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.HSSubmitClaimFragment")]
    public class HSSubmitClaimFragment : ClaimSubmitFragment<HSSubmitClaimViewModel>
    {
        /// <summary>
        /// Returns claim_hp_submit_fragment, so the HS submit screen is drawn from the layout named
        /// for the HP flow.
        /// </summary>
        protected override int FragmentId => Resource.Layout.claim_hp_submit_fragment;
    }
}
