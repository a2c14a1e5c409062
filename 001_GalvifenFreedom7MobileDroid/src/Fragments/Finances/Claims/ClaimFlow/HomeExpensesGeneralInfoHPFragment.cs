/*
 * Binds HomeExpensesGeneralInfoHPViewModel to a plain BaseFragment with no document picking. It is
 * shown in content_frame of MainClaimFlowViewModel's activity, added to the back stack and kept
 * out of the fragment cache.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomePurchaseGeneralInfo;

using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>General info (purchase details) step of the home purchase flow; its layout shares the home sale general info fields.</summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.HomeExpensesGeneralInfoHPFragment")]
    public class HomeExpensesGeneralInfoHPFragment : BaseFragment<HomeExpensesGeneralInfoHPViewModel>
    {
        /// <summary>
        /// Returns fragment_general_info_hp; since nothing in this class adds views, the layout and
        /// its bindings to the view model define the screen.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_general_info_hp;
    }
}
