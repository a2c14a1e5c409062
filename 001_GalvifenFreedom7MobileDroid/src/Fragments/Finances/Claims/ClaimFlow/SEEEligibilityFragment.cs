/*
 * Binds the eligibility view model to its layout and shows it in the claim flow host's content
 * frame, added to the back stack. The layout bindings supply all of its behaviour.
 */
using Android.Runtime;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Eligibility step for this claim type. It attaches no documents, so it uses BaseFragment.
    /// </summary>
    [MvxFragmentPresentationAttribute(typeof(MainClaimFlowViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.SEEEligibilityFragment")]
    public class SEEEligibilityFragment : BaseFragment<SEEEligibilityViewModel>
    {
        /// <summary>
        /// The SEE overview and submit steps reuse shared layouts, but this step has a layout named
        /// for it; its bindings must match SEEEligibilityViewModel.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_see_eligibility;
    }
}
