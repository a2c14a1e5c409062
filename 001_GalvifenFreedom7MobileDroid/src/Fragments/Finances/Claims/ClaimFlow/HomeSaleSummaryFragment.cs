/*
 * Binds the home sale summary view model to the TPSP overview layout and shows it in the claim
 * flow host's nav_claims_flow container, added to the back stack. Document picking comes from
 * DocumentPickerFragment.
 */
using Android.Runtime;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomeSaleSummary;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Home sale summary of the third-party service costs, on the TPSP overview layout.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainClaimFlowViewModel), Resource.Id.nav_claims_flow, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.HomeSaleSummaryFragment")]
    public class HomeSaleSummaryFragment : DocumentPickerFragment<HomeSaleSummaryViewModel>
    {
        /// <summary>
        /// HomePurchaseSummaryFragment uses this layout too, so its binding names must also match
        /// HomeSaleSummaryViewModel.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_tpsp_overview;
    }
}
