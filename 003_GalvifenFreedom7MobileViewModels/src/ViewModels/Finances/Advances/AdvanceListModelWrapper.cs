/*
 * Wraps one advance list DTO for display, borrowing the owning AdvanceListViewModel's text source
 * so its labels use the same localization. It turns the DTO status into a label and exposes
 * caption strings. The dialog service is resolved on first use, and DeleteCommand is built once
 * and then cached.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Localization;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances
{
	public class AdvanceListModelWrapper
	{
		private readonly AdvanceListModel _dtoModel;
		private readonly AdvanceListViewModel _viewModel;
		private  IDialogService _dialogService;
		private  IMvxCommand _deleteCommand;

		public AdvanceListModelWrapper(AdvanceListModel dtoModel, AdvanceListViewModel viewModel)
		{
			_dtoModel = dtoModel;
			_viewModel = viewModel;
		}

		public IDialogService DialogService => _dialogService ?? (_dialogService = Mvx.IoCProvider.Resolve<IDialogService>());

		public IMvxLanguageBinder TextSource => _viewModel.TextSource;

		public AdvanceListModel Item => _dtoModel;

		/// <summary>
		/// Any status outside the four listed values is shown with the draft label; for example, an
		/// undefined numeric status reads as draft.
		/// </summary>
		public string StatusLabel
		{
			get
			{
				switch (Item.Status)
				{
					case AdvanceStatus.Draft:
						return TextSource.GetText("ADVANCES_DRAFTST");
					case AdvanceStatus.Submitted:
						return TextSource.GetText("ADVANCES_SUBMITTEDST");
					case AdvanceStatus.Approved:
						return TextSource.GetText("ADVANCES_APPROVEDST");
					case AdvanceStatus.Rejected:
						return TextSource.GetText("ADVANCES_REJECTEDST");
					default:
						return TextSource.GetText("ADVANCES_DRAFTST");
				}
			}
		}

		/// <summary>
		/// Opens a confirmation with a localized title and message but fixed "Ok" and "Cancel"
		/// button texts.
		/// </summary>
		public IMvxCommand DeleteCommand => _deleteCommand ?? (_deleteCommand = new MvxCommand(() =>
		{
			DialogService.ShowConfirmationDialog(TextSource.GetText("SHORTDIALOG_TITLECONFIRM"), TextSource.GetText("ADVANCES_DELETEADVANCEDLG"), "Ok", "Cancel", async () =>
			{

			});
		}));




		/// <summary>
		/// Each caption ends in ": " so the value can follow it on the same line.
		/// </summary>
		public string AdvanceCreatedDateTitle => TextSource.GetText("_MOBILE_ADVANCECREATEDDATETITLE") + ": ";

		public string AdvanceRequestedAmountTitle => TextSource.GetText("ADVANCES_REQUESTEDAMOUNT") + ": ";
		public string AdvanceCategoryTitle => TextSource.GetText("ADVANCES_COLUMNCATEGORY") + ": ";

		public string AdvanceSubmittedDateTitle => TextSource.GetText("_MOBILE_ADVANCESUBMITEDDATETITLE") + ": ";


		public string AdvanceProcessDateTitle => TextSource.GetText("ADVANCES_COLUMNPROCDATE") + ": ";



		public string AdvanceApprovedAmountTitle => TextSource.GetText("_MOBILE_ADVANCEAPPROVEDAMOUNTTITLE");
	}
}
