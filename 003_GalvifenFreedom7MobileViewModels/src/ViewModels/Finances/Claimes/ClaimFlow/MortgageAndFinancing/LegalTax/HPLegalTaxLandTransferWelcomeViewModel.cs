/*
 * Runs one land-transfer claim screen, where each expense has a service date, an amount and a
 * receipt. The expense model requires a service date and a positive amount and revalidates when
 * either changes. The view model works only with an HP draft state. On refresh, it prepares the
 * upload folder and then loads the expenses stored under hp_LP_Land_Transfer_PR, labelling each
 * one. Next validates before storing the expenses with the next step. Back stores them with the
 * previous step, and both save the draft before navigating.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross;
using MvvmValidation;
using Xamarin.Essentials;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing.LegalTax
{
	/// <summary>
	/// The expense model defaults to the land-transfer model, which the view model casts back to
	/// with as.
	/// </summary>
	public class HPLegalTaxLandTransferWelcomeDetailsModel : ExpenseDetailsModel
	{
		public override BaseExpenseModel ExpenseModel { get; set; } = new HPLegalTaxLandTransferWelcomeExpenseModel();
	}

	public class HPLegalTaxLandTransferWelcomeExpenseModel : BaseExpenseModel
	{
		protected override void InitializeValidation()
		{
			IDialogService dialog = Mvx.IoCProvider.Resolve<IDialogService>();

			SetupValidationTriggers();
			AddValidationRules();
		}

		/// <summary>
		/// Two rules apply: the service date is required, and the amount must be greater than zero,
		/// so 0 fails.
		/// </summary>
		public override void AddValidationRules()
		{
			Validator.AddRequiredRule(() => ValidDateRange.StartDate, TextSource.GetText("PLEASE_ENTER_SERVICE_DATE"));
			Validator.AddRule("Amount",
			() => RuleResult.Assert(ValidAmount.Amount > 0,
				TextSource.GetText("VALID_AMOUNT_REQUIRED"))
			);
		}

		/// <summary>
		/// A change to either the date range or the amount raises Validation_PropertyChanged.
		/// </summary>
		protected override void SetupValidationTriggers()
		{
			ValidDateRange.PropertyChanged += Validation_PropertyChanged;
			ValidAmount.PropertyChanged += Validation_PropertyChanged;
		}

		protected override void TeardownValidationTriggers()
		{
			ValidDateRange.PropertyChanged -= Validation_PropertyChanged;
			ValidAmount.PropertyChanged -= Validation_PropertyChanged;
		}
	}

	public class HPLegalTaxLandTransferWelcomeViewModel : BaseExpenseViewModel<HPLegalTaxLandTransferWelcomeDetailsModel>
	{
		public override string StartDateTitle
		{
			get { return TextSource.GetText("CLAIMS_DATEOFSERVICE"); }
		}

		public virtual string AmountTitle
		{
			get { return TextSource.GetText("VBNTELKDSIWPXXVG"); }
		}

		/// <summary>
		/// This is null when the draft state is missing or is not an HP draft. OnRefresh
		/// dereferences it without a check.
		/// </summary>
		public HPDraftState HPDraftState
		{
			get
			{
				return _parameter?.DraftState as HPDraftState;
			}
		}

		public HPLegalTaxLandTransferWelcomeViewModel()
		{
			// The screen holds a single expense.
			CanAddMoreExpenses = false;
			ExpenseAdded += ViewModel_ExpenseAdded;
		}

		/// <summary>
		/// New expenses get the same amount label and receipt message that OnRefresh applies to the
		/// loaded ones.
		/// </summary>
		private void ViewModel_ExpenseAdded(object sender, HPLegalTaxLandTransferWelcomeDetailsModel newExpense)
		{
			var expense = newExpense.ExpenseModel as HPLegalTaxLandTransferWelcomeExpenseModel;
			expense.ValidAmount.Label = AmountTitle;
			newExpense.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("LAND_TRANSFER_RECEIPTS");
		}

		protected override Task OnLoad()
		{
			Title = TextSource.GetText("LEGAL_FEES_LAND_TRANSFER_TITLE");
			Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");
			return base.OnLoad();
		}

		/// <summary>
		/// While _blockRefresh is set, the reload is skipped. Otherwise the upload folder is set up
		/// before its ids are read, and a missing folder id becomes 0.
		/// </summary>
		protected override async Task OnRefresh()
		{
			if (_blockRefresh)
			{
				await base.OnRefresh();
				return;
			}

			await HPDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);

			ShowDocumentsRepo = true;
			ShowReceiptsRepo = true;
			RedirectUploadToDocumentRepo = false;
			UploadDocumentToFolderId = HPDraftState.DocumentFolderId ?? 0;
			UploadDocumentAsFileCategoryId = HPDraftState.DocumentFileCategoryId;

			// The draft state saves these under hp_LP_Land_Transfer_PR, separate from the HG15 legal fees.
			var expenses = HPDraftState?.GetHPLandTransferWelcomeExpenses(ExpenseType.hp_LP_Land_Transfer_PR);

			// Each expense is labelled before RefreshExpenses hands the list to the screen.
			foreach (var expense in expenses)
			{
				var expenseModel = expense.ExpenseModel as HPLegalTaxLandTransferWelcomeExpenseModel;
				expenseModel.ValidAmount.Label = AmountTitle;
				expense.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("LAND_TRANSFER_RECEIPTS");
			}

            RefreshExpenses(expenses);

            await base.OnRefresh();
		}

		/// <summary>
		/// This stores the expenses in the draft without changing its step.
		/// </summary>
		protected override async Task UpdateDraft()
		{
			HPDraftState?.UpdateHPLandTransferWelcomeExpenses(Expenses);
		}

		protected override async Task OnNext()
		{
			try
			{
				IsBusy = true;
				// base.OnNext sets IsValid. When it is false, nothing is stored and the finally
				// block still clears IsBusy.
				await base.OnNext();

				if (!IsValid)
				{
					return;
				}

				HPDraftState?.UpdateHPLandTransferWelcomeExpenses(Expenses, _pageNodeManager.NextStep);
				await SaveDraft();
				await _pageNodeManager.Next(this, _parameter, true);
			}
			finally
			{
				IsBusy = false;
			}
		}

		protected override async Task OnBack()
		{
			try
			{
				IsBusy = true;

				// Back stores the expenses with the previous step and saves them without
				// validation.
				HPDraftState?.UpdateHPLandTransferWelcomeExpenses(Expenses, _pageNodeManager.PreviousStep);
				await SaveDraft();
				await _pageNodeManager.Back(this, _parameter);
			}
			finally
			{
				IsBusy = false;
			}
		}
	}
}
