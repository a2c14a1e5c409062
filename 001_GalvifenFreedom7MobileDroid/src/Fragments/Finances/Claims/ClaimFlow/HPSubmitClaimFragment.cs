/*
 * Submit step of the claim flow. All behaviour comes from ClaimSubmitFragment, and this class
 * supplies only the view model type and the layout id. It is presented in the claim flow's content
 * frame with a back-stack entry.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using MvvmCross.Binding.BindingContext;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using AndroidX.RecyclerView.Widget;
using Galvifen.Freedom7.Mobile.Droid.Adapters.Finances;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Fixes the Java name under which Android knows this fragment.
    /// </summary>
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.HPSubmitClaimFragment")]
    [MvxFragmentPresentation(typeof(MainClaimFlowViewModel), Resource.Id.content_frame, AddToBackStack = true)]
    public class HPSubmitClaimFragment : ClaimSubmitFragment<HPSubmitClaimViewModel>
    {
        public HPSubmitClaimFragment()
        {

        }

        /// <summary>
        /// The base class reads this when it inflates the view, so the submit logic is shared and
        /// only the layout differs.
        /// </summary>
        protected override int FragmentId => Resource.Layout.claim_hp_submit_fragment;
    }

}
