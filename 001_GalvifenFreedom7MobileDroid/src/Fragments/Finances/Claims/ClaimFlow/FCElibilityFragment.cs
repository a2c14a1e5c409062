/*
 * Binds FCEligibilityViewModel to a document-picker screen in the claim flow. Unlike most picker
 * screens here, it has a layout of its own.
 */
using Android.Content;
using Android.Runtime;
using AndroidX.AppCompat.Widget;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// The fragment is hosted in nav_claims_flow under MainClaimFlowViewModel and added to the back
    /// stack, with animations left unset.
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
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.FCElibilityFragment")]
    public class FCElibilityFragment : DocumentPickerFragment<FCEligibilityViewModel>
    {
        /// <summary>
        /// The fragment_fc_eligibility layout belongs only to this screen among the fragments in
        /// this folder.
        /// </summary>
        protected override int FragmentId { get { return Resource.Layout.fragment_fc_eligibility; } }
    }
}
