/*
 * Binds OverweightCostsViewModel to a document-picker screen in the claim flow. Only presentation
 * and layout are set here.
 */
using Android.Content;
using Android.Runtime;
using AndroidX.AppCompat.Widget;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Sundry;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// The fragment is placed in nav_claims_flow under the MainClaimFlowViewModel host and pushed
    /// onto the back stack. The int.MinValue arguments leave animations unset.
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
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.OverweightCostsExpenseFragment")]
    public class OverweightCostsExpenseFragment : DocumentPickerFragment<OverweightCostsViewModel>
    {
        /// <summary>
        /// This is the shared document-picker layout, so a change to it reaches every generic
        /// picker screen in this folder.
        /// </summary>
        protected override int FragmentId { get { return Resource.Layout.fragment_claim_document_picker; } }
    }
}
