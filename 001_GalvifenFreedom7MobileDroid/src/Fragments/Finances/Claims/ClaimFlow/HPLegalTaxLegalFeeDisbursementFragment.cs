/*
 * Shows the legal fee disbursement step for HPLegalTaxLegalFeeDisbursementViewModel. It reuses
 * DocumentPickerFragment so the user can attach photos, files, receipts or documents, and only
 * selects the layout.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;

using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Placed in content_frame of the MainClaimFlowViewModel host, added to the back stack and
    /// recreated on every navigation.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvvmCross.Platforms.Android.Presenters.Attributes.MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.HPLegalTaxLegalFeeDisbursementFragment")]
    public class HPLegalTaxLegalFeeDisbursementFragment : DocumentPickerFragment<Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing.HPLegalTaxLegalFeeDisbursementViewModel>
    {
        /// <summary>
        /// The layout id reaches BaseFragment through FragmentId.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_h_p_legaltaxlegalfeedisbursement;
    }
}
