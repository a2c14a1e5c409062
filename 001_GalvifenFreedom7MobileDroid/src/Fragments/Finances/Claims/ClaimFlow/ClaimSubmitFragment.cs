/*
 * Shared base for claim-submission screens that turns submit events from the view model into
 * dialogs. Handlers are attached on resume and removed on pause, and only when the view model is a
 * SubmitClaimViewModel; for any other view model, no events are handled. A successful submit shows
 * a success dialog whose destruction closes the claim. An error shows the same dialog type with an
 * error title and the error message.
 */
using System;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using Galvifen.Freedom7.Mobile.Droid.Dialogs;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Console = System.Console;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
	public abstract class ClaimSubmitFragment<TViewModel> : BaseFragment<TViewModel> where TViewModel : class, MvvmCross.ViewModels.IMvxViewModel, IServerErrorModel, MvvmCross.ViewModels.IMvxNotifyPropertyChanged
	{
		public override void OnResume()
		{
			base.OnResume();
			// Each handler is removed before it is added, so repeated resumes leave one
			// subscription per event.
			if (ViewModel is SubmitClaimViewModel model)
			{
				model.OnSubmitFinished -= ViewModel_SubmitFinished;
				model.OnSubmitFinished += ViewModel_SubmitFinished;
				model.OnBankInfoNeeded -= ViewModel_BankInfoNeeded;
				model.OnBankInfoNeeded += ViewModel_BankInfoNeeded;
				model.OnSubmitError -= ViewModel_OnSubmitError;
				model.OnSubmitError += ViewModel_OnSubmitError;
			}
		}

		private void ViewModel_OnSubmitError(object sender, ErrorEventArgs e)
		{
			// Failures while building or showing the error dialog are reported to App Center
			// Crashes and the console rather than thrown. No DestroyCalled handler is attached, so
			// dismissing this dialog leaves the claim open.
			try
			{
				var viewModel = this.ViewModel as SubmitClaimViewModel;
				var submitClaimDialog = new SubmitClaimSuccessDialogFragment
				{
					Title = TextSource.GetText("_MOBILE_ADVANCES_ERROR"),
					Message = e?.Message ?? string.Empty,
					ButtonText = TextSource.GetText("_MOBILE_OK"),
				};
				submitClaimDialog.Show(this.Activity.SupportFragmentManager, nameof(SubmitClaimSuccessDialogFragment));
			}
			catch (Exception ex)
			{
				Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
				Console.WriteLine("EXCEPTION:" + ex.Message);
			}
		}
		public override void OnPause()
		{
			base.OnPause();
			if (ViewModel is SubmitClaimViewModel model)
			{
				model.OnSubmitFinished -= ViewModel_SubmitFinished;
				model.OnBankInfoNeeded -= ViewModel_BankInfoNeeded;
				model.OnSubmitError -= ViewModel_OnSubmitError;
			}
		}

		private void ViewModel_SubmitFinished(object sender, EventArgs e)
		{
			// This handler is attached in OnResume only when the view model is a
			// SubmitClaimViewModel, so the cast matches that check.
			var viewModel = this.ViewModel as SubmitClaimViewModel;
			var submitClaimDialog = new SubmitClaimSuccessDialogFragment
			{
				Title = viewModel.SubmitSuccessTitle,
				Message = viewModel.SubmitSuccessMessage,
				ButtonText = viewModel.GoToClaimsButtonText
			};
			// The claim is closed when the success dialog is destroyed, not when the submit
			// finishes.
			submitClaimDialog.DestroyCalled += SubmitClaimSuccessDialog_DestroyCalled;
			submitClaimDialog.Show(this.Activity.SupportFragmentManager, nameof(SubmitClaimSuccessDialogFragment));
		}

		private async void SubmitClaimSuccessDialog_DestroyCalled(object sender, EventArgs e)
		{
			var viewModel = this.ViewModel as SubmitClaimViewModel;
			if (viewModel != null)
			{
				await viewModel.CloseClaim();
			}
		}

		private void ViewModel_BankInfoNeeded(object sender, EventArgs e)
		{
			new MissingBankInfoDialogFragment()
				.Show(this.Activity.SupportFragmentManager, nameof(MissingBankInfoDialogFragment));
		}
	}

}
