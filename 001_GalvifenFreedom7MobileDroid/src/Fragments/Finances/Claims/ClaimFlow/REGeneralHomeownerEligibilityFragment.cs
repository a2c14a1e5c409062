/*
 * Binds GeneralEligibilityHomeownerViewModel to a plain BaseFragment in the claim flow. The
 * fragment name differs from the view model name, and the two are linked only through the generic
 * argument.
 */
using Android.Content;
using Android.Runtime;
using AndroidX.AppCompat.Widget;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalExpenses.GeneralEligibilityHomeowner;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// The fragment is shown in nav_claims_flow under the MainClaimFlowViewModel host and kept on
    /// the back stack. The int.MinValue arguments leave animations and transition style unset.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.nav_claims_flow,
        true,
        int.MinValue,
        int.MinValue,
        int.MinValue,
        int.MinValue,
        int.MinValue,
        null,
        false,
        null,
        "",
        MvxPopBackStack.Inclusive)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.REGeneralHomeownerEligibilityFragment")]
    public class REGeneralHomeownerEligibilityFragment : BaseFragment<GeneralEligibilityHomeownerViewModel>
    {
        /// <summary>
        /// This homeowner eligibility screen uses its own layout,
        /// fragment_re_general_homeowner_eligibility.
        /// </summary>
        protected override int FragmentId { get { return Resource.Layout.fragment_re_general_homeowner_eligibility; } }
    }
}
