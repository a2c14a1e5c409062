/*
 * Declares the SEE claim's submit screen on the ClaimSubmitFragment base, bound to
 * SEESubmitClaimViewModel.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Register is written fully qualified here because Android.Runtime is not imported in this
    /// file.
    /// </summary>
    [MvxFragmentPresentationAttribute(typeof(MainClaimFlowViewModel), Resource.Id.content_frame, true)]
    [Android.Runtime.Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.SEESubmitClaimFragment")]
    public class SEESubmitClaimFragment : ClaimSubmitFragment<SEESubmitClaimViewModel>
    {
        /// <summary>
        /// This is the same submit layout that the TDRA, UAT and utilities submit screens use.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_submit_claim;
    }
}
