/*
 * Declares the Android screen for the rental car to destination expense step of the claim flow.
 * MvvmCross places it in content_frame of the activity hosting MainClaimFlowViewModel, adds it to
 * the back stack, and pairs it with RentalCarToDestExpenseViewModel through the
 * DocumentPickerFragment base.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalCar;

using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Rental car to destination expense step; shares the rental car layout with SetRentalCarFragment.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvvmCross.Platforms.Android.Presenters.Attributes.MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.RentalCarToDestExpenseFragment")]
    public class RentalCarToDestExpenseFragment : DocumentPickerFragment<RentalCarToDestExpenseViewModel>
    {
        /// <summary>
        /// The layout's bindings resolve against RentalCarToDestExpenseViewModel, so renaming
        /// properties there breaks this screen.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_set_rentalcar;
    }
}
