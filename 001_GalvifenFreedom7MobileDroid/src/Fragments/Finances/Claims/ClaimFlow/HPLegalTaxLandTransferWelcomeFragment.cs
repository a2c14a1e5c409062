/*
 * Shows the land transfer welcome step of the mortgage legal-tax claim flow. It inherits document
 * picking, camera capture and upload from DocumentPickerFragment, closed over
 * HPLegalTaxLandTransferWelcomeViewModel. Only the layout is chosen here.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;

using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Placed in content_frame of the MainClaimFlowViewModel host, pushed onto the back stack and
    /// never cached.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvvmCross.Platforms.Android.Presenters.Attributes.MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.HPLegalTaxLandTransferWelcomeFragment")]
    public class HPLegalTaxLandTransferWelcomeFragment : Finances.Claims.ClaimFlow.DocumentPickerFragment<Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing.LegalTax.HPLegalTaxLandTransferWelcomeViewModel>
    {
        /// <summary>
        /// Passed to the base fragment as its layout via FragmentId.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_h_p_legaltaxlandtransferwelcome;
    }
}
