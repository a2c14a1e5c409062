/*
 * A claim-flow step that supplies only a view model type and a layout to DocumentPickerFragment,
 * which does all the picking and display work. It is presented in the main claim flow's content
 * frame with a back-stack entry.
 */
using Android.Views;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomePurchaseExpanseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using Android.Content;
using Android.Widget;
using Android.Graphics;
using Android.OS;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Binding.BindingContext;
using Android.Runtime;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing.LegalTax;
using AndroidX.RecyclerView.Widget;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Controls;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
	/// <summary>
	/// The Java name must match what Android expects when it recreates this fragment.
	/// </summary>
	[Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.HPLegalTaxMunicipalLandTransferFragment")]
	[MvxFragmentPresentation(typeof(MainClaimFlowViewModel), Resource.Id.content_frame, AddToBackStack = true)]
	public class HPLegalTaxMunicipalLandTransferFragment : DocumentPickerFragment<HPLegalTaxMunicipalLandTransferViewModel>
    {
        public HPLegalTaxMunicipalLandTransferFragment()
        {

        }

        /// <summary>
        /// The base class reads this id when it inflates the view, so changing it swaps the whole
        /// screen.
        /// </summary>
        protected override int FragmentId => Resource.Layout.home_pur_ex_lt_upload_land_transfer;

    }
}
