/*
 * Shows the community lodging step for CommLodgingDepExpenseViewModel. It inherits document
 * attachment, camera capture and upload from DocumentPickerFragment. The using alias below fixes
 * the base class's type argument, so the class declaration can name the base without generics.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommLodging;

using MvvmCross.Platforms.Android.Presenters.Attributes;

using DocumentPickerFragment = Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow.DocumentPickerFragment<Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommLodging.CommLodgingDepExpenseViewModel>;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Placed in content_frame of the MainClaimFlowViewModel host, pushed onto the back stack, and
    /// recreated on each navigation because caching is off.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvvmCross.Platforms.Android.Presenters.Attributes.MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.CommLodgingDepFragment")]
    public class CommLodgingDepFragment : DocumentPickerFragment
    {
        /// <summary>
        /// Shares fragment_commlodging with CommLodgingFragment, so a change to that layout affects
        /// both screens.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_commlodging;
    }
}
