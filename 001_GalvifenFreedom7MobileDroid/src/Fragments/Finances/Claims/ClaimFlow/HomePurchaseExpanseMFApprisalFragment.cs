/*
 * Another DocumentPickerFragment step in the claim flow, used with the mortgage appraisal fee view
 * model. It adds nothing but its layout id and is shown in the claim flow's content frame with a
 * back-stack entry.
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
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
	/// <summary>
	/// Fixes the Java name Android uses for this fragment.
	/// </summary>
	[Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.HomePurchaseExpanseMFApprisalFragment")]
	[MvxFragmentPresentation(typeof(MainClaimFlowViewModel), Resource.Id.content_frame, AddToBackStack = true)]
	public class HomePurchaseExpanseMFApprisalFragment : DocumentPickerFragment<HomePurchaseExpenseMFMortgageAppraisalFeeViewModel>
    {
        public HomePurchaseExpanseMFApprisalFragment()
        {

        }
        /// <summary>
        /// The base class inflates this layout for the step.
        /// </summary>
        protected override int FragmentId => Resource.Layout.home_pur_ex_mp_upload_apprisal;
    }
}
