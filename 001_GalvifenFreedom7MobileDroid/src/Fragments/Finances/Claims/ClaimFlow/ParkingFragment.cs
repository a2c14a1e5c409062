/*
 * Shows the parking expense step for ParkingExpenseViewModel, with attachment and upload behaviour
 * from DocumentPickerFragment. The using alias closes the generic base over that view model, so
 * the class header names it without a type argument.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Parking;

using DocumentPickerFragment = Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow.DocumentPickerFragment<Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Parking.ParkingExpenseViewModel>;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Placed in content_frame of the MainClaimFlowViewModel host, added to the back stack and
    /// never cached.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel), 
        Resource.Id.content_frame, 
        true, 
        isCacheableFragment: false, 
        popBackStackImmediateName: "", 
        popBackStackImmediateFlag: MvvmCross.Platforms.Android.Presenters.Attributes.MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.ParkingFragment")]
    public class ParkingFragment : DocumentPickerFragment
    {
        /// <summary>
        /// fragment_ocparking is also inflated by PhoneFaxIntFragment, so edits to this layout
        /// change both screens.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_ocparking;
    }
}
