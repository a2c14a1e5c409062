/*
 * Runs one claim-flow page for the appraisal-of-income-property expense, but stores its entries in
 * a HomeExpensesDraftState rather than an HPDraftState, while still using the date-and-amount
 * entry model. OnRefresh sets up the upload folder for the current move, copies the folder and
 * file-category ids into the upload settings, and loads this expense type's entries with their
 * receipt message and amount caption. OnNext validates before writing, saving and moving forward;
 * OnBack writes, saves and moves back without validating. Several entries may be added.
 */
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using System;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherServices
{
    public class HSAppraisalIncomeAcreageViewModel: BaseExpenseViewModel<HPDateAndAmountExpenseDetailsModel>
    {
        public override string StartDateTitle => TextSource.GetText("CLAIMS_DATEOFSERVICE");
        public virtual string AmountTitle => TextSource.GetText("CLAIMS_AMOUNTTAXTITLE");
        /// <summary>
        /// Null when _parameter is missing or its draft state is not a HomeExpensesDraftState; the
        /// ?. calls below then do nothing.
        /// </summary>
        public HomeExpensesDraftState HomeExpensesDraftState => _parameter?.DraftState as HomeExpensesDraftState;
        /// <summary>
        /// Every read and write of this page's entries in the draft uses this key.
        /// </summary>
        ExpenseType _expenseType = ExpenseType.AppraisalIncomeProperty;

        public HSAppraisalIncomeAcreageViewModel() : base()
        {
            // CanAddMoreExpenses is left at its base value, so additional entries are allowed.
            ExpenseAdded += HSAppraisalIncomeAcreageViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Gives a newly added entry the appraisal receipt message and the amount caption, the same
        /// values OnRefresh gives loaded entries.
        /// </summary>
        private void HSAppraisalIncomeAcreageViewModel_ExpenseAdded(object sender, HPDateAndAmountExpenseDetailsModel e)
        {
            e.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("CLAIMS_RECEIPTSAPPRAISAL");
            e.ExpenseModel.ValidAmount.Label = AmountTitle;
        }

        protected async override Task OnLoad()
        {
            // Set before the base load so that load sees them.
            Title = TextSource.GetText("OTHER_SERVICES_APPRAISAL_INCOME_ACREAGE_TITLE");
            Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");

            await base.OnLoad();
        }

        protected async override Task OnRefresh()
        {
            // A blocked refresh runs only the base refresh; the folder setup and the draft reload
            // do not happen.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            // Finishes before the folder and file-category ids are read from the draft on the next
            // lines.
            await HomeExpensesDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove.MoveId);

            ShowDocumentsRepo = true;
            ShowReceiptsRepo = true;
            RedirectUploadToDocumentRepo = false;

            // The ?? operator turns a missing folder id into 0, e.g. null gives 0 and 12 gives 12.
            UploadDocumentToFolderId = HomeExpensesDraftState.DocumentFolderId ?? 0;
            UploadDocumentAsFileCategoryId = HomeExpensesDraftState.DocumentFileCategoryId;

            var expenses = HomeExpensesDraftState?.GetHPDateAndAmountExpenses(_expenseType);
            // Entries loaded from the draft get the receipt message and amount caption here,
            // matching those set on newly added entries.
            foreach (var item in expenses)
            {
                item.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("CLAIMS_RECEIPTSAPPRAISAL");
                item.ExpenseModel.ValidAmount.Label = AmountTitle;
            }

            RefreshExpenses(expenses);

            await base.OnRefresh();
        }

        protected async override Task UpdateDraft()
        {
            // Writes the list back under this expense type without a step.
            HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, _expenseType);
        }

        protected async override Task OnNext()
        {
            try
            {
                IsBusy = true;

                // Called with IsBusy already set; if IsValid is false afterwards, the draft is
                // neither updated nor saved, and finally clears IsBusy.
                await base.OnNext();

                if (!IsValid) return;

                // The list and next step are stored before SaveDraft so the save includes both,
                // and navigation only follows a completed save.
                HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, _expenseType, _pageNodeManager.NextStep);

                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected async override Task OnBack()
        {
            try
            {
                IsBusy = true;

                // Stores the list with the previous step and saves it without validating, so
                // partial input is kept on the way back.
                HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, _expenseType, _pageNodeManager.PreviousStep);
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
