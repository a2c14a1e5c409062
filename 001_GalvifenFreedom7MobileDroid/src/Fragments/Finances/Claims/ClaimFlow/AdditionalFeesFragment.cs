/*
 * Claim flow step for AdditionalFeesViewModel, shown in content_frame under MainClaimFlowViewModel
 * and added to the back stack; the attribute also turns off fragment caching and passes an
 * inclusive back-stack pop flag to the presenter.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.AdditionalFees;

using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Multi-select additional fees pills step; shares the select-all-that-apply layout of CarrierTravelFragment.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvvmCross.Platforms.Android.Presenters.Attributes.MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.AdditionalFeesFragment")]
    public class AdditionalFeesFragment : BaseFragment<AdditionalFeesViewModel>
    {
        /// <summary>
        /// Points at fragment_carriertravel, so any edit to that layout file also reaches the
        /// carrier travel screen.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_carriertravel;
    }
}
