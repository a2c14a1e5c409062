/*
 * Adds no behaviour of its own. It pairs DocumentPickerFragment with the attending attorney fees
 * view model and a layout id, and is presented in the claim flow's content frame with a back-stack
 * entry, so Back returns to the previous step.
 */
using Java.Util;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Controls;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing.LegalTax;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
	/// <summary>
	/// Fixes the Java class name that Android uses for this fragment, so renaming the C# class does
	/// not change it.
	/// </summary>
	[Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.HPLegalTaxAttendingAttorneyFeesFragment")]
	[MvxFragmentPresentation(typeof(MainClaimFlowViewModel), Resource.Id.content_frame, AddToBackStack = true)]
	public class HPLegalTaxAttendingAttorneyFeesFragment : DocumentPickerFragment<HPLegalTaxAttendingAttorneyFeesViewModel>
    {
        /// <summary>
        /// The base fragment inflates this layout for the step.
        /// </summary>
        protected override int FragmentId => Resource.Layout.home_pur_ex_lt_upload_attending_attorney_fees;

        public HPLegalTaxAttendingAttorneyFeesFragment()
        {

        }
    }
}
