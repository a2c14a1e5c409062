/*
 * Declares the UAT claim's eligibility screen on DocumentPickerFragment, bound to
 * UatEligibilityViewModel. The view model resolves from the ClaimFlow view model namespace, the
 * only view model namespace this file imports.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;

using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Eligibility step of the UAT claim; uses the layout of MtdEligibilityFragment (same base view model).
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvvmCross.Platforms.Android.Presenters.Attributes.MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.UatEligibilityFragment")]
    public class UatEligibilityFragment : DocumentPickerFragment<UatEligibilityViewModel>
    {
        /// <summary>
        /// Any edit to fragment_mtd_eligibility also reshapes this screen.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_mtd_eligibility;
    }
}
