/*
 * Claim flow step for HPMortgageAppraisalFeeViewModel on DocumentPickerFragment, shown in
 * content_frame under MainClaimFlowViewModel, pushed on the back stack, not cached and given an
 * inclusive pop flag.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing;

using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>Mortgage appraisal fee step of the home purchase and home sale flows; it shares the appraisal upload layout.</summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.HPMortgageAppraisalFeeFragment")]
    public class HPMortgageAppraisalFeeFragment : DocumentPickerFragment<HPMortgageAppraisalFeeViewModel>
    {
        /// <summary>
        /// Uses a dedicated appraisal upload layout instead of fragment_claim_document_picker, so
        /// changes made to the generic picker layout do not reach this step.
        /// </summary>
        protected override int FragmentId => Resource.Layout.home_pur_ex_mp_upload_apprisal;
    }
}
