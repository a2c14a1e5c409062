/*
 * Wires HPShortTermLoanInterestViewModel to a DocumentPickerFragment shown in content_frame under
 * MainClaimFlowViewModel's activity. The fragment is pushed on the back stack and is not cached.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing;

using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>Short-term loan interest step of the home purchase flow, on the shared document picker layout.</summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.HPShortTermLoanInterestFragment")]
    public class HPShortTermLoanInterestFragment : DocumentPickerFragment<HPShortTermLoanInterestViewModel>
    {
        /// <summary>
        /// Returns the shared document picker layout, as the second mortgage step does, so a change
        /// to that layout shows up on both screens.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_claim_document_picker;
    }
}
