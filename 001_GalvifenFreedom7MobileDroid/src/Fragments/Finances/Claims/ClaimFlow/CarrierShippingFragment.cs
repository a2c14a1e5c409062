/*
 * Claim flow step for CarrierShippingViewModel built on DocumentPickerFragment, displayed in
 * content_frame under MainClaimFlowViewModel with a back-stack entry, no fragment caching and an
 * inclusive back-stack pop flag.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Baggage;

using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Baggage shipped by a carrier; uses the shared document picker layout, like ExcessBaggageFragment.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvvmCross.Platforms.Android.Presenters.Attributes.MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.CarrierShippingFragment")]
    public class CarrierShippingFragment : DocumentPickerFragment<CarrierShippingViewModel>
    {
        /// <summary>
        /// The generic picker layout, also chosen by FerryExpenseFragment and GasExpenseFragment;
        /// editing that layout file changes those steps too, while pointing this property elsewhere
        /// affects only this step.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_claim_document_picker;
    }
}
