/*
 * Hosts HSMarketingIncentiveViewModel in a DocumentPickerFragment placed in nav_claims_flow under
 * MainClaimFlowViewModel's activity, with a back stack entry.
 */
using Android.Runtime;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.SellingCosts;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Home sale marketing incentive step, on the shared document picker layout.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainClaimFlowViewModel), Resource.Id.nav_claims_flow, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.HSMarketingIncentiveFragment")]
    public class HSMarketingIncentiveFragment : DocumentPickerFragment<HSMarketingIncentiveViewModel>
    {
        /// <summary>
        /// Returns the generic document picker layout, as the commissions and private selling steps
        /// do, so those selling-cost screens share one form.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_claim_document_picker;
    }
}
