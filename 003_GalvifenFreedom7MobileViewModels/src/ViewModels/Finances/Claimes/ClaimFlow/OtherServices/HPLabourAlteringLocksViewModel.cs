/*
 * Runs one claim-flow page for the altering-locks labour expense, kept in the HPDraftState carried
 * by _parameter. On refresh it prepares the upload folder for the current move, points uploads at
 * that folder and category, then loads this expense type's date-and-amount entries, labels them
 * and shows them. Navigation forward requires a valid page, while going back does not; in both
 * directions the list is written to the draft with the target step and saved before the page
 * changes. Only one entry is allowed.
 */
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using System;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherServices
{
    public class HPLabourAlteringLocksViewModel : BaseExpenseViewModel<HPDateAndAmountExpenseDetailsModel>
    {
        public override string StartDateTitle => TextSource.GetText("CLAIMS_DATEOFSERVICE");
        public virtual string AmountTitle => TextSource.GetText("CLAIMS_AMOUNTTAXTITLE");
        /// <summary>
        /// Null when _parameter or its draft state is missing or of another type; the ?. calls then
        /// skip their draft work.
        /// </summary>
        public HPDraftState HPDraftState => _parameter?.DraftState as HPDraftState;
        ExpenseType _expenseType = ExpenseType.AlteringLocks;

        public HPLabourAlteringLocksViewModel() : base()
        {
            // Stops the base list from offering more entries, so this expense type has a single
            // entry.
            CanAddMoreExpenses = false;
            ExpenseAdded += ViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Each added entry gets the amount caption and the receipt message specific to altering
        /// locks.
        /// </summary>
        private void ViewModel_ExpenseAdded(object sender, HPDateAndAmountExpenseDetailsModel item)
        {
            item.ExpenseModel.ValidAmount.Label = AmountTitle;
            item.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("LABOUR_ALTERING_LOCKS_RECEIPTS");
        }

        protected async override Task OnLoad()
        {
            // Set before base.OnLoad so the base load sees the title and instruction.
            Title = TextSource.GetText("LABOUR_ALTERING_LOCK");
            Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");

            await base.OnLoad();
        }

        protected async override Task OnRefresh()
        {
            // A blocked refresh leaves folder setup and the entry list as they are and only runs
            // the base refresh.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            // Awaited so the draft's folder and file-category ids are ready when read on the next
            // lines.
            await HPDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);

            ShowDocumentsRepo = true;
            ShowReceiptsRepo = true;
            RedirectUploadToDocumentRepo = false;

            // Uses 0 when no folder id is set, e.g. null gives 0 and 15 gives 15.
            UploadDocumentToFolderId = HPDraftState.DocumentFolderId != null ? HPDraftState.DocumentFolderId.Value : 0;
            UploadDocumentAsFileCategoryId = HPDraftState.DocumentFileCategoryId;

            var expenses = HPDraftState?.GetHPDateAndAmountExpenses(_expenseType);
            // Gives each entry loaded from the draft the same captions the ExpenseAdded handler
            // gives new ones.
            foreach (var item in expenses)
            {
                item.ExpenseModel.ValidAmount.Label = AmountTitle;
                item.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("LABOUR_ALTERING_LOCKS_RECEIPTS");
            }

            RefreshExpenses(expenses);

            await base.OnRefresh();
        }

        protected async override Task UpdateDraft()
        {
            // Stores the current list under this expense type with no step argument.
            HPDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, _expenseType);
        }

        protected async override Task OnNext()
        {
            try
            {
                IsBusy = true;

                // base.OnNext runs with IsBusy set; if IsValid is then false, nothing is stored or
                // saved, and finally resets IsBusy.
                await base.OnNext();

                if (!IsValid) return;

                // Stores the list with the next step ahead of SaveDraft so the save includes them,
                // and navigation waits for the save.
                HPDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, _expenseType, _pageNodeManager.NextStep);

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

                // Back path stores and saves the list with the previous step without validation,
                // so unfinished input is kept.
                HPDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, _expenseType, _pageNodeManager.PreviousStep);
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
