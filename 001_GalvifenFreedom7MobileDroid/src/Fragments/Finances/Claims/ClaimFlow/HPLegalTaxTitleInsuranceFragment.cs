/*
 * Shows the title insurance step of the legal-tax claim flow. The attach and upload behaviour
 * comes from DocumentPickerFragment over HPLegalTaxTitleInsuranceViewModel, and this class only
 * names the layout.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;

using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Placed in content_frame of the MainClaimFlowViewModel host, put on the back stack and not
    /// cached between visits.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvvmCross.Platforms.Android.Presenters.Attributes.MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.HPLegalTaxTitleInsuranceFragment")]
    public class HPLegalTaxTitleInsuranceFragment : Finances.Claims.ClaimFlow.DocumentPickerFragment<Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing.LegalTax.HPLegalTaxTitleInsuranceViewModel>
    {
        /// <summary>
        /// The base fragment receives this layout resource through FragmentId.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_h_p_legaltaxtitleinsurance;
    }
}
