/*
 * Claim flow step for HPMortgageDefaultInsuranceViewModel on DocumentPickerFragment, shown in
 * content_frame under MainClaimFlowViewModel, added to the back stack, not cached and given an
 * inclusive pop flag.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing;

using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>Mortgage default insurance step of the home purchase flow; it shares the insurance upload layout.</summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.HPMortgageDefaultInsuranceFragment")]
    public class HPMortgageDefaultInsuranceFragment : DocumentPickerFragment<HPMortgageDefaultInsuranceViewModel>
    {
        /// <summary>
        /// A dedicated insurance upload layout rather than the generic picker one; edits to
        /// fragment_claim_document_picker leave this screen unchanged.
        /// </summary>
        protected override int FragmentId => Resource.Layout.home_pur_ex_mp_upload_insurance;
    }
}
