/*
 * Runs one claim-flow page for the new-home-warranty expense, held in the HPDraftState that
 * _parameter carries. OnRefresh prepares the upload folder for the current move, sets the upload
 * folder and file category, and loads this type's date-and-amount entries with their captions into
 * the base list. OnNext validates first and only then stores the list with the next step, saves
 * and navigates; OnBack stores, saves and navigates back without validating. The page holds a
 * single entry.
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
    public class HPNewHomeWarrantyViewModel : BaseExpenseViewModel<HPDateAndAmountExpenseDetailsModel>
    {
        public override string StartDateTitle => TextSource.GetText("CLAIMS_DATEOFSERVICE");
        public virtual string AmountTitle => TextSource.GetText("CLAIMS_AMOUNTTAXTITLE");
        /// <summary>
        /// Null when there is no parameter or its draft state is not an HPDraftState.
        /// </summary>
        public HPDraftState HPDraftState => _parameter?.DraftState as HPDraftState;
        /// <summary>
        /// Key that selects this page's entries in the draft; every draft call in the class passes
        /// it.
        /// </summary>
        ExpenseType _expenseType = ExpenseType.NewHomeWarranty;

        public HPNewHomeWarrantyViewModel() : base()
        {
            // Disables adding further entries, so one warranty entry is kept.
            CanAddMoreExpenses = false;
            ExpenseAdded += ViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Gives a newly added entry the amount caption and the warranty receipt message.
        /// </summary>
        private void ViewModel_ExpenseAdded(object sender, HPDateAndAmountExpenseDetailsModel item)
        {
            item.ExpenseModel.ValidAmount.Label = AmountTitle;
            item.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("NEW_HOME_WARANTY_RECEIPTS");
        }

        protected async override Task OnLoad()
        {
            // Assigned before base.OnLoad so they are in place during the base load.
            Title = TextSource.GetText("OTHER_SERVICES_NEW_HOME_WARRANTY_TITLE");
            Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");

            await base.OnLoad();
        }

        protected async override Task OnRefresh()
        {
            // While refresh is blocked, the upload setup and draft reload are skipped and only the
            // base refresh runs.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            // Awaited before the next lines because they read the folder and file-category ids
            // from the draft.
            await HPDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);

            ShowDocumentsRepo = true;
            ShowReceiptsRepo = true;
            RedirectUploadToDocumentRepo = false;

            // A null folder id becomes 0; a set id such as 9 passes through as 9.
            UploadDocumentToFolderId = HPDraftState.DocumentFolderId != null ? HPDraftState.DocumentFolderId.Value : 0;
            UploadDocumentAsFileCategoryId = HPDraftState.DocumentFileCategoryId;

            var expenses = HPDraftState?.GetHPDateAndAmountExpenses(_expenseType);
            // Entries read from the draft receive the same captions that the ExpenseAdded handler
            // puts on new entries.
            foreach (var item in expenses)
            {
                item.ExpenseModel.ValidAmount.Label = AmountTitle;
                item.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("NEW_HOME_WARANTY_RECEIPTS");
            }

            RefreshExpenses(expenses);

            await base.OnRefresh();
        }

        protected async override Task UpdateDraft()
        {
            // Writes the list back under this expense type without a step.
            HPDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, _expenseType);
        }

        protected async override Task OnNext()
        {
            try
            {
                IsBusy = true;

                // IsBusy is already true during the base step; when IsValid comes back false the
                // method returns without storing or saving, and finally clears IsBusy.
                await base.OnNext();

                if (!IsValid) return;

                // The list and next step go into the draft before SaveDraft so the save holds
                // them, and the save completes before navigating.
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

                // Stores and saves with the previous step before going back, and skips validation
                // so partial input survives.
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
