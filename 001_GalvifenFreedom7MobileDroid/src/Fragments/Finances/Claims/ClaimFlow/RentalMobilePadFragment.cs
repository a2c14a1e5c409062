/*
 * Declares the date-range expense screen bound to RentalMobilePadViewModel, shown in the claim
 * flow's content_frame and pushed onto the back stack. The Register attribute fixes its Java class
 * name, which Android uses to recreate the fragment after the activity is restored, so that string
 * must stay unique.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TDRAExpenses;

using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Date-range expense step of the TDRA claims; uses the layout of RentalSearchAssistanceFragment.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvvmCross.Platforms.Android.Presenters.Attributes.MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.RentalMobilePadFragment")]
    public class RentalMobilePadFragment : DocumentPickerFragment<RentalMobilePadViewModel>
    {
        /// <summary>
        /// fragment_rent_assistances is reused here, so its bindings must suit this view model too.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_rent_assistances;
    }
}
