/*
 * Runs one claim-flow page for the renovations-for-disabled expense type, reading and writing its
 * date-and-amount entries in the HPDraftState carried by _parameter. OnRefresh sets up the upload
 * folder for the current move, copies its ids into the upload settings, labels each stored entry
 * and hands the list to the base view model. OnNext validates before writing, while OnBack writes
 * without validating; both save the draft before navigating. Unlike the single-entry pages,
 * several entries may be added here.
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
    public class HPHomeRenovationsforDisabledViewModel : BaseExpenseViewModel<HPDateAndAmountExpenseDetailsModel>
    {
        public override string StartDateTitle => TextSource.GetText("CLAIMS_DATEOFSERVICE");
        public virtual string AmountTitle => TextSource.GetText("CLAIMS_AMOUNTTAXTITLE");
        /// <summary>
        /// Caption for the justification field that every entry on this page carries.
        /// </summary>
        public virtual string JustificationTitle => TextSource.GetText("JUSTIFICATION_DETAIL");
        public HPDraftState HPDraftState => _parameter?.DraftState as HPDraftState;
        /// <summary>
        /// Expense type key used for every read and write of this page's entries in the draft.
        /// </summary>
        ExpenseType _expenseType = ExpenseType.RenovationsforDisabled;

        public HPHomeRenovationsforDisabledViewModel() : base()
        {
            // CanAddMoreExpenses is left at its base value, so more than one entry can be added.
            ExpenseAdded += ViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Gives each newly added entry the same amount and justification captions that OnRefresh
        /// puts on entries loaded from the draft.
        /// </summary>
        private void ViewModel_ExpenseAdded(object sender, HPDateAndAmountExpenseDetailsModel item)
        {
            item.ExpenseModel.ValidAmount.Label = AmountTitle;
            item.JustificationTitle = JustificationTitle;
        }

        protected async override Task OnLoad()
        {
            Title = TextSource.GetText("OTHER_SERVICES_RENOVATIONS_FOR_DISABLED_TITLE");
            Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");

            await base.OnLoad();
        }

        protected async override Task OnRefresh()
        {
            // When refresh is blocked the method skips folder setup and the draft reload and
            // returns after the base refresh.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            // Must finish before DocumentFolderId and DocumentFileCategoryId are read below.
            await HPDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);

            ShowDocumentsRepo = true;
            ShowReceiptsRepo = true;
            RedirectUploadToDocumentRepo = false;

            // Falls back to 0 when the draft has no folder id, e.g. null gives 0 and 7 gives 7.
            UploadDocumentToFolderId = HPDraftState.DocumentFolderId != null ? HPDraftState.DocumentFolderId.Value : 0;
            UploadDocumentAsFileCategoryId = HPDraftState.DocumentFileCategoryId;

            var expenses = HPDraftState?.GetHPDateAndAmountExpenses(_expenseType);
            // Stored entries are labelled here as well as in the ExpenseAdded handler, so both
            // loaded and newly added entries show the same captions.
            foreach (var item in expenses)
            {
                item.ExpenseModel.ValidAmount.Label = AmountTitle;
                item.JustificationTitle = JustificationTitle;
            }

            RefreshExpenses(expenses);

            await base.OnRefresh();
        }

        protected async override Task UpdateDraft()
        {
            HPDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, _expenseType);
        }

        protected async override Task OnNext()
        {
            try
            {
                IsBusy = true;

                // IsBusy is set before the base step runs; if IsValid is false afterwards the
                // draft is left untouched and finally clears IsBusy.
                await base.OnNext();

                if (!IsValid) return;

                // The draft gets the list and the next step before SaveDraft, so the saved draft
                // includes both before the page moves on.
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

                // Records the list with the previous step and saves it before going back, with no
                // validity check.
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
