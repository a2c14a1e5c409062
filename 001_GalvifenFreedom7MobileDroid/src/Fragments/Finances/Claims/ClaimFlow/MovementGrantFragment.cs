/*
 * Shows the movement-grant document-picker screen and, while it is resumed, listens to two view
 * model events when the view model is a SubmitClaimViewModel. A finished submit opens a success
 * dialog, and destroying that dialog closes the claim. A bank-info request opens a separate
 * dialog. Handlers are attached in OnResume and removed in OnPause, so they act only while the
 * screen is in the foreground.
 */
using Android.Content;
using Android.Runtime;
using AndroidX.AppCompat.Widget;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Galvifen.Freedom7.Mobile.Droid.Dialogs;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MovementGrant;
using AndroidX.Fragment.App;
using System;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// The fragment is hosted in nav_claims_flow under MainClaimFlowViewModel and added to the back
    /// stack, with no custom animations.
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
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.MovementGrantFragment")]
    public class MovementGrantFragment : DocumentPickerFragment<MovementGrantViewModel>
    {
        protected override int FragmentId
        {
            get { return Resource.Layout.fragment_movement_grant; }
        }

        public override void OnResume()
        {
            base.OnResume();

            // When the view model is not a SubmitClaimViewModel, no handlers are attached and
            // neither dialog can appear.
            if (ViewModel is SubmitClaimViewModel viewModel)
            {
                // Removing before adding keeps a second OnResume without an OnPause from attaching
                // a handler twice. Removing a handler that is not attached does nothing.
                viewModel.OnSubmitFinished -= ViewModel_SubmitFinished;
                viewModel.OnSubmitFinished += ViewModel_SubmitFinished;
                viewModel.OnBankInfoNeeded -= ViewModel_BankInfoNeeded;
                viewModel.OnBankInfoNeeded += ViewModel_BankInfoNeeded;
            }
        }

        public override void OnPause()
        {
            // Handlers are detached before base.OnPause, so events raised while the fragment is
            // paused are not handled here.
            if (ViewModel is SubmitClaimViewModel viewModel)
            {
                viewModel.OnSubmitFinished -= ViewModel_SubmitFinished;
                viewModel.OnBankInfoNeeded -= ViewModel_BankInfoNeeded;
            }

            base.OnPause();
        }

        private void ViewModel_SubmitFinished(object sender, EventArgs e)
        {
            var viewModel = ViewModel;
            // The dialog texts are copied from the view model at the moment submission finishes.
            var dialog = new SubmitClaimSuccessDialogFragment()
            {
                Title = viewModel.SubmitSuccessTitle,
                Message = viewModel.SubmitSuccessMessage,
                ButtonText = viewModel.GoToClaimsButtonText
            };

            // When this dialog is destroyed, the handler below closes the claim.
            dialog.DestroyCalled += SubmitClaimSuccessDialog_DestroyCalled;

            dialog.Show(Activity.SupportFragmentManager, nameof(SubmitClaimSuccessDialogFragment));
        }

        /// <summary>
        /// Because this is an async void handler, the dialog that raised the event does not wait
        /// for CloseClaim. If ViewModel is null by then, the close is skipped.
        /// </summary>
        private async void SubmitClaimSuccessDialog_DestroyCalled(object sender, EventArgs e)
        {
            var viewModel = ViewModel;

            if (viewModel != null)
            {
                await viewModel.CloseClaim();
            }
        }

        private void ViewModel_BankInfoNeeded(object sender, EventArgs e)
        {
            var dialog = new MissingBankInfoDialogFragment();

            // The fragment handles nothing that comes back from this dialog.
            dialog.Show(Activity.SupportFragmentManager, nameof(MissingBankInfoDialogFragment));
        }
    }
}
