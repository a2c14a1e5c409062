/*
 * Puts HSLegalTaxCourierServiceViewModel in a DocumentPickerFragment in content_frame, unlike most
 * HS steps, which use nav_claims_flow. It sets AddToBackStack by name rather than by position.
 */
using Android.Runtime;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing.LegalTax;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Home sale courier service step, on the HP attending attorney fees layout (same rows).
    /// </summary>
    [MvxFragmentPresentation(typeof(MainClaimFlowViewModel), Resource.Id.content_frame, AddToBackStack = true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.HSLegalTaxCourierServiceFragment")]
    public class HSLegalTaxCourierServiceFragment : DocumentPickerFragment<HSLegalTaxCourierServiceViewModel>
    {
        /// <summary>
        /// Returns home_pur_ex_lt_upload_attending_attorney_fees rather than the date-and-amount or
        /// document picker layouts that the neighbouring HS steps use.
        /// </summary>
        protected override int FragmentId => Resource.Layout.home_pur_ex_lt_upload_attending_attorney_fees;
    }
}
