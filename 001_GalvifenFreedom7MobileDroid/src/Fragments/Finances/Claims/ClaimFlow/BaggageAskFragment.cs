/*
 * Claim flow step for BaggageAskViewModel on plain BaseFragment, with no document picking; the
 * presenter places it in content_frame under MainClaimFlowViewModel, keeps it on the back stack,
 * does not cache it and is passed an inclusive back-stack pop flag.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Baggage;

using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Single-choice unaccompanied baggage shipping pills step; shares the layout of CarrierTypeFragment.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvvmCross.Platforms.Android.Presenters.Attributes.MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.BaggageAskFragment")]
    public class BaggageAskFragment : BaseFragment<BaggageAskViewModel>
    {
        /// <summary>
        /// Shares fragment_carriertype with CommLodgingAskFragment; edit that layout file with both
        /// screens in mind.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_carriertype;
    }
}
