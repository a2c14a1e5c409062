/*
 * MvvmCross shows this fragment for SellingCostsCategoryViewModel inside the claim flow's
 * nav_claims_flow container, not the content_frame the other claim flow steps use, and adds it to
 * the back stack; Register gives it a fixed Java class name.
 */
using Android.Runtime;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.SellingCosts;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Selling costs category picker of the home sale flow, on the claim category layout.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainClaimFlowViewModel), Resource.Id.nav_claims_flow, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.SellingCostsCategoryFragment")]
    public class SellingCostsCategoryFragment : BaseFragment<SellingCostsCategoryViewModel>
    {
        /// <summary>
        /// A shared category layout rather than one of its own, so changes to that layout reach
        /// other screens too.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_claim_category;
    }
}
