/*
 * Hosts the rent-in-advance expense step of the claim flow inside MainClaimFlowViewModel's
 * navigation host, pushed on the back stack; everything beyond the layout comes from
 * DocumentPickerFragment and its view model.
 */
using Android.Runtime;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalExpenses;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    [MvxFragmentPresentation(typeof(MainClaimFlowViewModel), Resource.Id.navigationHost, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.RentInAdvanceExpenseFragment")]
    public class RentInAdvanceExpenseFragment : DocumentPickerFragment<RentAdvanceExpenseViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_rent_advance;
    }
}
