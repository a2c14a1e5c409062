/*
 * Binds SSOverviewViewModel to a plain BaseFragment in the claim flow. It mirrors
 * FCOverviewFragment in its presentation but differs in layout. Several usings, AlertDialog among
 * them, are not referenced by the class body.
 */
using Android.Content;
using Android.Runtime;
using AndroidX.AppCompat.Widget;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// The fragment is presented in nav_claims_flow under the MainClaimFlowViewModel host and added
    /// to the back stack, with the int.MinValue arguments leaving animations unset. Register fixes
    /// the Java class name Android uses to recreate the fragment.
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
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.SSOverviewFragment")]
    public class SSOverviewFragment : BaseFragment<SSOverviewViewModel>
    {
        /// <summary>
        /// Its own layout, fragment_ss_overview, unlike FCOverviewFragment
        /// which uses fragment_claim_overview.
        /// </summary>
        protected override int FragmentId { get { return Resource.Layout.fragment_ss_overview; } }
    }
}
