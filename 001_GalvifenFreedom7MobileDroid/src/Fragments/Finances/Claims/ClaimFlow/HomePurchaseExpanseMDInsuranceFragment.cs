/*
 * Binds DocumentPickerFragment to the mortgage default insurance view model and picks its layout.
 * Everything else, including document picking and display, is inherited. The screen is presented
 * in the main claim flow's content frame and pushed onto the back stack.
 */
using Android.Views;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using AndroidX.RecyclerView.Widget;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Galvifen.Freedom7.Mobile.Droid.Adapters.Finances;
using Android.Widget;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Binding.BindingContext;
using Android.Runtime;
using Android.OS;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomePurchaseExpanseDetails;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
	/// <summary>
	/// Gives the fragment a stable Java name, independent of the C# class name.
	/// </summary>
	[Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.HomePurchaseExpanseMDInsuranceFragment")]
	[MvxFragmentPresentation(typeof(MainClaimFlowViewModel), Resource.Id.content_frame, AddToBackStack = true)]
	public class HomePurchaseExpanseMDInsuranceFragment : DocumentPickerFragment<HomePurchaseExpenseMFMortgageDefaultInsuranceViewModel>
    {
        public HomePurchaseExpanseMDInsuranceFragment()
        {

        }

        /// <summary>
        /// The base fragment inflates this layout; the view model's bindings must find their views
        /// in it.
        /// </summary>
        protected override int FragmentId => Resource.Layout.home_pur_ex_mp_upload_insurance;
    }
}
