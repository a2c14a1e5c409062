/*
 * Binds HPLabourAlteringLocksViewModel to a document-picker screen in the claim flow. The class
 * sets only presentation and a dedicated layout.
 */
using Android.Content;
using Android.Runtime;
using AndroidX.AppCompat.Widget;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherServices;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// The fragment goes into nav_claims_flow under the MainClaimFlowViewModel host and onto the
    /// back stack. The int.MinValue arguments leave animations unset.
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
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.HPLabourAlteringLocksFragment")]
    public class HPLabourAlteringLocksFragment : DocumentPickerFragment<HPLabourAlteringLocksViewModel>
    {
        /// <summary>
        /// This screen has its own layout rather than the shared document-picker one.
        /// </summary>
        protected override int FragmentId { get { return Resource.Layout.fragment_h_p_labour_altering_locks; } }
    }
}
