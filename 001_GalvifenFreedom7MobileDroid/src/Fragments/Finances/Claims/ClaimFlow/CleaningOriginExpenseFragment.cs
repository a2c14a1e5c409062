/*
 * Hosts the origin-cleaning expense step of the claim flow in MainClaimFlowViewModel's navigation
 * host, added to the back stack, with document picking supplied by DocumentPickerFragment.
 */
using Android.Runtime;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalExpenses;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    [MvxFragmentPresentation(typeof(MainClaimFlowViewModel), Resource.Id.navigationHost, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.CleaningOriginExpenseFragment")]
    public class CleaningOriginExpenseFragment : DocumentPickerFragment<CleaningOriginViewModel>
    {
        /// <summary>
        /// Shares its layout with the destination-cleaning and credit-verification steps.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_rent_cleaning;
    }
}
