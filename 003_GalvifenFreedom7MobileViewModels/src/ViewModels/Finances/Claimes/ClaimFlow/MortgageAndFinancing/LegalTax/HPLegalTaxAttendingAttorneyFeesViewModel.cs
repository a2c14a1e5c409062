/*
 * Runs one claim screen for attending attorney fees, where each expense has a service date, an
 * amount and a closing date. The details model wraps an expense model that adds a required
 * closing-date range to the inherited date and amount. On refresh, the view model loads the move
 * profile once and takes the closing date from the destination property info (HP draft) or the
 * home owner info (HS draft). It then fills that date into any expense whose closing date is
 * unset. On Next, once base validation passes, it stores the expenses in the draft under HG15 with
 * the next step. It then writes the first expense's closing date back to the move profile, saves
 * the profile through the service, saves the draft and navigates.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HS;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmValidation;
using Xamarin.Essentials;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing.LegalTax
{
	/// <summary>
	/// The typed property casts ExpenseModel with as, so it returns null if ExpenseModel is
	/// replaced by an object of any other model type.
	/// </summary>
	public class HPDateAmountAndStartTimeExpenseDetailsModel : ExpenseDetailsModel
	{
		public HPDateAmountAndStartTimeExpenseModel HPAttendingAttorneyFeesExpenseModel
		{
			get { return ExpenseModel as HPDateAmountAndStartTimeExpenseModel; }
			set { ExpenseModel = value; }
		}

		public override BaseExpenseModel ExpenseModel { get; set; } = new HPDateAmountAndStartTimeExpenseModel();
	}

	public class HPDateAmountAndStartTimeExpenseModel : BaseExpenseModel
	{
		public StartEndDateModel ValidClosingDestinationDateRange { get; set; }
		/// <summary>
		/// This key is compared both against validation error keys and against changed property
		/// names, so the closing-date error can be found and shown on its own.
		/// </summary>
		public string ValidClosingDestinationDateRangePropertyName = "ValidClosingDestinationDateRange.StartDate";

		/// <summary>
		/// The closing-date range is created before SetupValidationTriggers and AddValidationRules
		/// run, because both of them reach into it.
		/// </summary>
		protected override void InitializeValidation()
		{
			IDialogService dialog = MvvmCross.Mvx.IoCProvider.Resolve<IDialogService>();
			ValidClosingDestinationDateRange = new StartEndDateModel(dialog);
			ValidClosingDestinationDateRange.StartDateChanged += ValidClosingDestinationDateRange_StartDateChanged;

			SetupValidationTriggers();
			AddValidationRules();
		}

		private void ValidClosingDestinationDateRange_StartDateChanged(object sender, EventArgs e)
		{
			ValidateExpense(ValidClosingDestinationDateRangePropertyName);
		}

		/// <summary>
		/// When all rules pass, it clears the errors, raises the height change and returns without
		/// calling base. When they fail and propertyName is empty or is the closing-date key, it
		/// copies that key's error text into the range's DateErrorMessage, because the base class
		/// only reports its own fields.
		/// </summary>
		public override void ValidateExpense(string propertyName = "")
		{
			IsValid = Validate();

			if (IsValid)
			{
				ClearErrors();
				RaiseOnHeightChanged();
				return;
			}
			else if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(ValidClosingDestinationDateRangePropertyName))
			{
				var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals(ValidClosingDestinationDateRangePropertyName));

				ValidClosingDestinationDateRange.DateErrorMessage = error.Value;
			}

			base.ValidateExpense(propertyName);
		}

		/// <summary>
		/// The closing-date message lives on the range itself, so it has to be blanked here in
		/// addition to the errors the base class clears.
		/// </summary>
		protected override void ClearErrors()
		{
			base.ClearErrors();

			ValidClosingDestinationDateRange.DateErrorMessage = string.Empty;
		}

		/// <summary>
		/// A service date and a closing date are required, and the amount must be strictly
		/// positive, so an amount of 0 fails just as a negative one does.
		/// </summary>
		public override void AddValidationRules()
		{
			Validator.AddRequiredRule(() => ValidDateRange.StartDate, TextSource.GetText("PLEASE_ENTER_SERVICE_DATE"));
			Validator.AddRequiredRule(() => ValidClosingDestinationDateRange.StartDate, TextSource.GetText("SELECT_ENTER_CLOSING_DATE"));

			Validator.AddRule("Amount",
			() => RuleResult.Assert(ValidAmount.Amount > 0,
				TextSource.GetText("VALID_AMOUNT_REQUIRED"))
			);
		}

		/// <summary>
		/// This adds the closing-date key to the property changes that trigger validation, on top
		/// of whatever the base class accepts.
		/// </summary>
		protected override bool ValidationPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
		{
			return base.ValidationPropertyChanged(e) ||
				e.PropertyName.Equals(ValidClosingDestinationDateRangePropertyName);
				
		}

		protected override void SetupValidationTriggers()
		{
			base.SetupValidationTriggers();

			ValidDateRange.PropertyChanged += Validation_PropertyChanged;
			ValidAmount.PropertyChanged += Validation_PropertyChanged;

			ValidClosingDestinationDateRange.StartDateChanged -= ValidClosingDestinationeDateRange_StartDateChanged;
		}

		protected override void TeardownValidationTriggers()
		{
			ValidDateRange.PropertyChanged -= Validation_PropertyChanged;
			ValidAmount.PropertyChanged -= Validation_PropertyChanged;
			ValidClosingDestinationDateRange.StartDateChanged -= ValidClosingDestinationeDateRange_StartDateChanged;
		}

		private void ValidClosingDestinationeDateRange_StartDateChanged(object sender, EventArgs e)
		{
			ValidateExpense(ValidClosingDestinationDateRangePropertyName);
		}
	}


	public class HPLegalTaxAttendingAttorneyFeesViewModel : BaseExpenseViewModel<HPDateAmountAndStartTimeExpenseDetailsModel>
	{
		/// <summary>
		/// The move profile is cached on the first refresh that has a current move.
		/// UpdateMoveProfile writes into this same instance, so it relies on that refresh having
		/// loaded it.
		/// </summary>
		protected Services.DTO.MoveProfile.MoveProfile _moveProfile;

		public override string StartDateTitle
		{
			get { return TextSource.GetText("CLAIMS_DATEOFSERVICE"); }
		}

		public virtual string ClosingDestinationDateTitle
		{
			get { return TextSource.GetText("CLOSING_DATE_PURCHASE"); }
		}
		public virtual string AmountTitle
		{
			get { return TextSource.GetText("VBNTELKDSIWPXXVG"); }
		}
		public HomeExpensesDraftState HomeExpensesDraftState
		{
			get
			{
				return _parameter?.DraftState as HomeExpensesDraftState;
			}
		}
		/// <summary>
		/// The service is resolved from the MvvmCross container on every access rather than stored.
		/// </summary>
		protected IMoveProfileService _moveProfileService => MvvmCross.Mvx.IoCProvider.Resolve<IMoveProfileService>();

		/// <summary>
		/// Both flags are false when the draft state is null or of another type, and then no
		/// closing date is looked up and no receipt message is set.
		/// </summary>
		public bool IsHPDraftState => (HomeExpensesDraftState is HPDraftState);
		public bool IsHSDraftState => (HomeExpensesDraftState is HSDraftState);

		/// <summary>
		/// The draft state stores and returns this screen's expenses under this type key.
		/// </summary>
		ExpenseType _expenseType = ExpenseType.HG15;

		public HPLegalTaxAttendingAttorneyFeesViewModel()
		{
			// The screen holds a single expense; the user cannot add more.
			CanAddMoreExpenses = false;
			ExpenseAdded += ViewModel_ExpenseAdded;
		}

		/// <summary>
		/// Newly added expenses get the same titles, labels and receipt message that OnRefresh
		/// applies to the loaded ones, so the two places must be kept in step.
		/// </summary>
		private void ViewModel_ExpenseAdded(object sender, HPDateAmountAndStartTimeExpenseDetailsModel item)
		{
			var expense = item.HPAttendingAttorneyFeesExpenseModel;
			expense.ValidClosingDestinationDateRange.StartTitle = ClosingDestinationDateTitle;
			expense.ValidClosingDestinationDateRange.UnlimitedEndDate = true;
			expense.ValidAmount.Label = AmountTitle;

			if (IsHPDraftState)
			{
				item.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("POWER__ATTORNEY_FEES_DISBURSEMENT_RECEIPTS");
			}
			else if (IsHSDraftState)
			{
				item.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("HS_POWER__ATTORNEY_FEES_DISBURSEMENT_RECEIPTS");
			}
		}

		protected override Task OnLoad()
		{
			Title = TextSource.GetText("LEGAL_FEES_ATTENDING_POWER_ATTORNEY_TITLE");
			Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");
			return base.OnLoad();
		}

		/// <summary>
		/// While _blockRefresh is set, only the base refresh runs and the draft data is not
		/// reloaded. Example: on an HP draft whose destination closing date is set, a loaded
		/// expense with no closing date takes that date, while an expense that already has a date
		/// keeps it.
		/// </summary>
		protected override async Task OnRefresh()
		{
			if (_blockRefresh)
			{
				await base.OnRefresh();
				return;
			}
			DateTimeOffset? closingDate = null;

			if (AppSettings.CurrentMove != null)
			{
				// The ??= means the profile is fetched only while the cache is still empty, so
				// later refreshes reuse the same instance.
				_moveProfile ??= await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);

				if (IsHPDraftState)
				{
					var destination = _moveProfile?.MoveDetails?.DestinationPropertyInfo;
					closingDate = destination?.ClosingDate;
				}
				else if (IsHSDraftState)
				{
					var homeOwner = _moveProfile?.MoveDetails?.HomeOwnerInfo;
					closingDate = homeOwner?.ClosingDate;
				}

				// The upload folder is set up before the draft's folder ids are read; a missing
				// folder id becomes 0.
				await HomeExpensesDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);

				ShowDocumentsRepo = true;
				ShowReceiptsRepo = true;
				RedirectUploadToDocumentRepo = false;
				UploadDocumentToFolderId = HomeExpensesDraftState.DocumentFolderId ?? 0;
				UploadDocumentAsFileCategoryId = HomeExpensesDraftState.DocumentFileCategoryId;
			}

			// The expenses are labelled before RefreshExpenses hands them to the screen.
			var expenses = HomeExpensesDraftState?.GetHPDateAmountAndStartTimeExpenses(_expenseType);

			foreach (var expense in expenses)
			{
				var expenseModel = expense.HPAttendingAttorneyFeesExpenseModel;
				expenseModel.ValidClosingDestinationDateRange.StartTitle = ClosingDestinationDateTitle;
				expenseModel.ValidClosingDestinationDateRange.UnlimitedEndDate = true;
				expenseModel.ValidAmount.Label = AmountTitle;

				if (IsHPDraftState)
				{
					expense.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("POWER__ATTORNEY_FEES_DISBURSEMENT_RECEIPTS");
				}
				else if(IsHSDraftState)
				{
					expense.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("HS_POWER__ATTORNEY_FEES_DISBURSEMENT_RECEIPTS");
				
				}
			}

            RefreshExpenses(expenses);

			// Only a null date or DateTimeOffset.MinValue counts as unset, so a closing date the
			// user has already chosen is never overwritten by the profile value.
			foreach (var expense in Expenses)
			{
				var date = expense.HPAttendingAttorneyFeesExpenseModel.ValidClosingDestinationDateRange.StartDate;
				if (date == null || date == DateTimeOffset.MinValue)
				{
					expense.HPAttendingAttorneyFeesExpenseModel.ValidClosingDestinationDateRange.StartDate = closingDate;
				}
			}

			await base.OnRefresh();
		}

		/// <summary>
		/// This stores the current expenses in the draft without changing its step.
		/// </summary>
		protected override async Task UpdateDraft()
		{
			HomeExpensesDraftState?.UpdateHPDateAmountAndStartTimeExpenses(Expenses, _expenseType);
		}

		protected override async Task OnNext()
		{
			try
			{
				IsBusy = true;
                // base.OnNext sets IsValid. On failure the method returns early, and the finally
                // block still clears IsBusy.
                await base.OnNext();

                if (!IsValid)
                {
                    return;
                }

                HomeExpensesDraftState?.UpdateHPDateAmountAndStartTimeExpenses(Expenses, _expenseType, _pageNodeManager.NextStep);


				// Only the first expense's closing date is written back to the profile. The method
				// continues to save the draft and navigate whatever UpdateMoveProfile returns.
				await UpdateMoveProfile(Expenses.FirstOrDefault());

				await SaveDraft();				
				await _pageNodeManager.Next(this, _parameter, true);
			}
			finally
			{
				IsBusy = false;
			}
		}

		/// <summary>
		/// Back stores the expenses with the previous step and saves them without validating, so
		/// partly filled input is kept in the draft.
		/// </summary>
		protected override async Task OnBack()
		{
			try
			{
				IsBusy = true;

				HomeExpensesDraftState?.UpdateHPDateAmountAndStartTimeExpenses(Expenses, _expenseType, _pageNodeManager.PreviousStep);
				await SaveDraft();
				await _pageNodeManager.Back(this, _parameter);
			}
			finally
			{
				IsBusy = false;
			}
		}

		/// <summary>
		/// This writes the closing date into the section of the cached profile that matches the
		/// draft type, then sends the whole profile through LaunchServAction and returns
		/// ServiceSucceeded. It needs _moveProfile and the matching section to be non-null.
		/// </summary>
		private async Task<bool> UpdateMoveProfile(HPDateAmountAndStartTimeExpenseDetailsModel newExpense)
		{
			if (IsHPDraftState)
			{
				_moveProfile.MoveDetails.DestinationPropertyInfo.ClosingDate = newExpense.HPAttendingAttorneyFeesExpenseModel.ValidClosingDestinationDateRange.StartDate;
			}
			else if (IsHSDraftState)
			{
				_moveProfile.MoveDetails.HomeOwnerInfo.ClosingDate = newExpense.HPAttendingAttorneyFeesExpenseModel.ValidClosingDestinationDateRange.StartDate;
			}

			await LaunchServAction(() => _moveProfileService.UpdateMoveProfile(AppSettings.CurrentMove.MoveId, _moveProfile), false);
			return ServiceSucceeded;
		}
	}
}
