/*
 * Declares the utilities claim's eligibility screen, bound to UtilitiesEligibilityViewModel
 * through DocumentPickerFragment. MvvmCross shows it in content_frame of the
 * MainClaimFlowViewModel activity and adds it to the back stack. The Register attribute fixes the
 * Java class name Android uses to recreate it.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;

using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Eligibility step of the utilities claim: the origin, destination and dependants' addresses.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvvmCross.Platforms.Android.Presenters.Attributes.MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.UtilitiesEligibilityFragment")]
    public class UtilitiesEligibilityFragment : DocumentPickerFragment<UtilitiesEligibilityViewModel>
    {
        /// <summary>
        /// This screen has a layout of its own, unlike UatEligibilityFragment, which borrows
        /// another claim's eligibility layout.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_utilities_eligibility;
    }
}
