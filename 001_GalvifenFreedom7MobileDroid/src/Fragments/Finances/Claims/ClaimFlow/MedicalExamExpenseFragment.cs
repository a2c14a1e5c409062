/*
 * Binds MedicalExamViewModel to a document-picker screen of the claim flow. Its layout is shared
 * with TransferMedicalExpenseFragment rather than with the generic picker screens.
 */
using Android.Content;
using Android.Runtime;
using AndroidX.AppCompat.Widget;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MedicalExpenses;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// The fragment is shown in nav_claims_flow under the MainClaimFlowViewModel host and added to
    /// the back stack, with animations unset. Register fixes the Java name Android uses to recreate
    /// the fragment, and that name must stay unique.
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
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.MedicalExamExpenseFragment")]
    public class MedicalExamExpenseFragment : DocumentPickerFragment<MedicalExamViewModel>
    {
        /// <summary>
        /// The same layout as TransferMedicalExpenseFragment returns, so both
        /// medical screens share one layout.
        /// </summary>
        protected override int FragmentId { get { return Resource.Layout.fragment_expense_medical; } }
    }
}
