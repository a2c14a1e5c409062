/*
 * Supplies a view model type and a layout id to DocumentPickerFragment for a claim-flow step,
 * adding no behaviour of its own.
 */
using Android.Runtime;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomePurchaseMiscellaneousExpanse;


namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
	[Android.Runtime.Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.HomePurchaseMiscellaneousExpenseFragment")]
	[MvxFragmentPresentation(typeof(MainClaimFlowViewModel), Resource.Id.content_frame, AddToBackStack = true)]
	public class HomePurchaseMiscellaneousExpenseFragment : DocumentPickerFragment<HPMiscellaneousExpanseViewModel>
    {
        /// <summary>
        /// The base fragment reads this id when it builds the view.
        /// </summary>
        protected override int FragmentId => Resource.Layout.home_pur_ex_mp_upload_misx;


        public HomePurchaseMiscellaneousExpenseFragment()
        {

        }
        
    }
}
