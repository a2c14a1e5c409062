/*
 * Declares the on-site taxi expense screen for TaxiServiceOnSiteViewModel. It is presented in the
 * claim flow's content_frame and added to the back stack. With isCacheableFragment false, it is
 * created afresh rather than reused from a cache.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TaxiService;

using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// On-site taxi expense step; uses the shared document picker layout.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvvmCross.Platforms.Android.Presenters.Attributes.MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.TaxiServiceOnSiteFragment")]
    public class TaxiServiceOnSiteFragment : DocumentPickerFragment<TaxiServiceOnSiteViewModel>
    {
        /// <summary>
        /// This is the same layout as TaxiServiceComCarrierFragment, so both taxi screens change
        /// together when it is edited.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_claim_document_picker;
    }
}
