/*
 * Binds HomeExpensesGeneralInfoHSViewModel to a plain BaseFragment in the claim flow. It is not a
 * document picker, and the class only sets presentation and layout.
 */
using Android.Content;
using Android.Runtime;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomePurchaseGeneralInfo;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// The fragment is hosted in nav_claims_flow under MainClaimFlowViewModel and pushed onto the
    /// back stack, with animations and transition style unset.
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
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.HomeExpensesGeneralInfoHSFragment")]
    public class HomeExpensesGeneralInfoHSFragment : BaseFragment<HomeExpensesGeneralInfoHSViewModel>
    {
        /// <summary>
        /// This screen has its own general-info layout, fragment_general_info_hs.
        /// </summary>
        protected override int FragmentId { get { return Resource.Layout.fragment_general_info_hs; } }
    }
}
