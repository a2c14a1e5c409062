/*
 * Binds HPWoodBasementViewModel, taken from the Inspecetions view models, to a document-picker
 * screen in the claim flow with a dedicated layout.
 */
using Android.Content;
using Android.Runtime;
using AndroidX.AppCompat.Widget;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Inspecetions;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// The fragment is placed in nav_claims_flow under the MainClaimFlowViewModel host and kept on
    /// the back stack. The int.MinValue arguments mean no custom animations.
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
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.HPWoodBasementFragment")]
    public class HPWoodBasementFragment : DocumentPickerFragment<HPWoodBasementViewModel>
    {
        /// <summary>
        /// The fragment_h_p_wood_basement layout is used by this screen alone.
        /// </summary>
        protected override int FragmentId { get { return Resource.Layout.fragment_h_p_wood_basement; } }
    }
}
