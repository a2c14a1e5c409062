/*
 * Declares the recreational vehicle shipment expense screen for ShipmentRecVehicleViewModel.
 * MvvmCross presents it into the claim flow's content_frame and adds it to the back stack. The
 * Register string gives it a fixed Java class name that Android uses to recreate it.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.VehicleShipping;

using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Recreational vehicle shipment step; a date range expense like CommLodgingFragment, so it reuses fragment_commlodging.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvvmCross.Platforms.Android.Presenters.Attributes.MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.ShipmentRecVehicleFragment")]
    public class ShipmentRecVehicleFragment : DocumentPickerFragment<ShipmentRecVehicleViewModel>
    {
        /// <summary>
        /// This layout is shared with ShipmentOfVehicleFragment, so both view models must expose
        /// the properties it binds to.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_commlodging;
    }
}
