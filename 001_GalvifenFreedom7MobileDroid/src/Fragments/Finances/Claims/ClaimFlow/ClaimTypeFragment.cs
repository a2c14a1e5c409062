/*
 * Shows the claim type step and opens a MissingBankInfoDialogFragment whenever the view model
 * raises BankInfoMissing. The handler is attached in OnCreate, re-attached in OnResume and
 * detached in OnPause. As a result, the dialog can only appear while the fragment is in the
 * foreground.
 */
using System;

using Android.Runtime;

using AndroidX.Fragment.App;

using Galvifen.Freedom7.Mobile.Droid.Dialogs;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;

using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvvmCross.Platforms.Android.Presenters.Attributes.MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.ClaimTypeFragment")]
    public class ClaimTypeFragment : BaseFragment<ClaimTypeViewModel>
    {
        public ClaimTypeFragment() : base()
        {
        }

        protected override int FragmentId => Resource.Layout.fragment_claim_types;

        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Subscribes once at creation, so the event is handled before the first resume.
            ViewModel.BankInfoMissing += ViewModel_BankInfoMissing;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Removing the handler before adding it keeps the subscription count at one. The
            // OnCreate subscription and this one would otherwise both fire, opening two dialogs.
            ViewModel.BankInfoMissing -= ViewModel_BankInfoMissing;
            ViewModel.BankInfoMissing += ViewModel_BankInfoMissing;
        }

        public override void OnPause()
        {
            base.OnPause();

            // Detaching here stops the dialog from being shown over another screen while this
            // fragment is paused.
            ViewModel.BankInfoMissing -= ViewModel_BankInfoMissing;
        }

        /// <summary>
        /// Shows the dialog through the activity's SupportFragmentManager under a fixed tag. The
        /// dialog therefore belongs to the activity, not to this fragment's child manager.
        /// </summary>
        private void ViewModel_BankInfoMissing(object sender, EventArgs e)
        {
            MissingBankInfoDialogFragment dialog = new MissingBankInfoDialogFragment();
            dialog.Show(Activity.SupportFragmentManager, "MissingBankInfoDialogFragment");
        }
    }
}
