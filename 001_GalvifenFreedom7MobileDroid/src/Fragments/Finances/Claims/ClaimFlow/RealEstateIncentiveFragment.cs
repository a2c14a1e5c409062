/*
 * Shows the real estate incentive step as a DocumentPickerFragment over
 * RealEstateIncentiveViewModel. It sits in content_frame, is added to the back stack and keeps
 * default caching and pop-back-stack settings.
 */
using Android.Runtime;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Rei;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Real estate incentive step, an eligibility screen like MtdEligibilityFragment, with its own layout.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainClaimFlowViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.RealEstateIncentiveFragment")]
    public class RealEstateIncentiveFragment : DocumentPickerFragment<RealEstateIncentiveViewModel>
    {
        /// <summary>
        /// This layout is used only by this shown step, so it binds against
        /// RealEstateIncentiveViewModel alone.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_real_estate_incentive;
    }
}
