/*
 * Claim flow step for CommLodgingAskViewModel, a plain BaseFragment rather than a document picker,
 * shown in content_frame under MainClaimFlowViewModel, added to the back stack, not cached and
 * given an inclusive back-stack pop flag.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommLodging;

using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Yes/no step asking whether a dependant needed a separate room; uses the pill layout of CarrierTypeFragment.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvvmCross.Platforms.Android.Presenters.Attributes.MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.CommLodgingAskFragment")]
    public class CommLodgingAskFragment : BaseFragment<CommLodgingAskViewModel>
    {
        /// <summary>
        /// fragment_carriertype is also the layout of BaggageAskFragment, so an edit to that layout
        /// file changes both steps.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_carriertype;
    }
}
