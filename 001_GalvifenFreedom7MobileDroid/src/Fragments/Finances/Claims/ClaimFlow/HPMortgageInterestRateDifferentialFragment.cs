/*
 * Claim flow step for HPMortgageInterestRateDifferentialViewModel over DocumentPickerFragment,
 * hosted in content_frame under MainClaimFlowViewModel, put on the back stack, left uncached and
 * presented with an inclusive back-stack pop flag.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing;

using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>Mortgage interest rate differential step of the home purchase flow, on the shared document picker layout.</summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.HPMortgageInterestRateDifferentialFragment")]
    public class HPMortgageInterestRateDifferentialFragment : DocumentPickerFragment<HPMortgageInterestRateDifferentialViewModel>
    {
        /// <summary>
        /// Generic picker layout, like HPBridgeFinancingInterestFragment, and unlike the appraisal
        /// and insurance steps of the same MortgageAndFinancing group.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_claim_document_picker;
    }
}
