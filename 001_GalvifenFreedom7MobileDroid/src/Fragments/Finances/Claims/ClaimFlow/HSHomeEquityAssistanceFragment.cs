/*
 * Hosts HSHomeEquityAssistanceViewModel in a DocumentPickerFragment inside nav_claims_flow under
 * MainClaimFlowViewModel's activity, added to the back stack.
 */
using Android.Runtime;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Home sale home equity assistance step, on the shared document picker layout.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainClaimFlowViewModel), Resource.Id.nav_claims_flow, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.HSHomeEquityAssistanceFragment")]
    public class HSHomeEquityAssistanceFragment : DocumentPickerFragment<HSHomeEquityAssistanceViewModel>
    {
        /// <summary>
        /// Uses the document picker layout that the HP mortgage steps and the utility expense steps
        /// also return, so one layout serves HP, HS and utilities screens alike.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_claim_document_picker;
    }
}
