/*
 * Shows the on-site other-transportation expense step, a DocumentPickerFragment over
 * OtherTranOnSiteViewModel. MainClaimFlowViewModel hosts it in content_frame, adds it to the back
 * stack and marks it not cacheable.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherTransportation;

using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// On-site other transportation expense step; uses the shared document picker layout.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvvmCross.Platforms.Android.Presenters.Attributes.MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.OtherTranOnSiteFragment")]
    public class OtherTranOnSiteFragment : DocumentPickerFragment<OtherTranOnSiteViewModel>
    {
        /// <summary>
        /// OtherTranComCarrierFragment returns the same picker layout, so OtherTranOnSiteViewModel
        /// and its carrier counterpart must expose the properties that layout binds.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_claim_document_picker;
    }
}
