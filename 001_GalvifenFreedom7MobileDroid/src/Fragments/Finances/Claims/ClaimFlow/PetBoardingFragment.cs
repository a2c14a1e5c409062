/*
 * Shows the pet boarding expense step as a DocumentPickerFragment over PetBoardingViewModel.
 * MainClaimFlowViewModel hosts it in content_frame, adds it to the back stack and marks it not
 * cacheable.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PetBoarding;

using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Pet boarding (kennel) date-range expense; its layout adds the pet fields to the date-range expenses.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvvmCross.Platforms.Android.Presenters.Attributes.MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.PetBoardingFragment")]
    public class PetBoardingFragment : DocumentPickerFragment<PetBoardingViewModel>
    {
        /// <summary>
        /// PetShipmentFragment also returns fragment_pet_expense, so the layout must bind against
        /// both PetBoardingViewModel and PetShipmentViewModel.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_pet_expense;
    }
}
