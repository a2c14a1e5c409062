/*
 * Binds SSSubmitClaimViewModel to a ClaimSubmitFragment in the claim flow. Submit behaviour comes
 * from that base class, and this class only sets presentation and layout.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Galvifen.Freedom7.Mobile.Droid.Dialogs;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using AndroidX.Fragment.App;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// The fragment is hosted in nav_claims_flow under MainClaimFlowViewModel and pushed onto the
    /// back stack. Register gives it a Java name that does not follow the C# namespace, so moving
    /// the class does not change that name.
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
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.SSSubmitClaimFragment")]
    public class SSSubmitClaimFragment : ClaimSubmitFragment<SSSubmitClaimViewModel>
    {
        /// <summary>
        /// This is the same submit layout FCSubmitClaimFragment returns, so both submit screens
        /// change together.
        /// </summary>
        protected override int FragmentId { get { return Resource.Layout.fragment_claim_submit; } }
    }
}
