/*
 * Runs the title insurance expense page of a home purchase claim. It loads the saved
 * hp_TI_TITLE_INSURANCE expenses from the HP draft state and writes them back when the page is
 * left. Saved and newly added expenses get the same amount label and the TITLE_INSURANCE_RECEIPTS
 * receipt message. OnRefresh sets these on the loaded list and the ExpenseAdded handler sets them
 * on new ones. OnNext saves only when IsValid holds after base.OnNext, while OnBack saves without
 * that check. Each exit first stores the list and the next or previous step in the draft, then
 * calls SaveDraft, then navigates.
 */
#region Usings

using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using System;
using System.Threading.Tasks;

#endregion

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing.LegalTax
{
    public class HPLegalTaxTitleInsuranceViewModel : BaseExpenseViewModel<HPLegalTaxTitleInsuranceDetailsModel>
    {

        #region Public Properties

        public override string StartDateTitle => TextSource.GetText("CLAIMS_DATEOFSERVICE");
        /// <summary>
        /// Virtual, so a subclass can change the label applied to every expense on this page, both
        /// loaded and added.
        /// </summary>
        public virtual string AmountTitle => TextSource.GetText("VBNTELKDSIWPXXVG");
        public HPDraftState HPDraftState => _parameter?.DraftState as HPDraftState;

        #endregion

        #region Constructors

        public HPLegalTaxTitleInsuranceViewModel()
        {
            CanAddMoreExpenses = false;
            ExpenseAdded += ViewModel_ExpenseAdded;
        }

        #endregion

        #region Private Methods

        private void ViewModel_ExpenseAdded(object sender, HPLegalTaxTitleInsuranceDetailsModel newExpense)
        {
            // Uses the typed HPTitleInsuranceExpenseModel accessor, which is null if ExpenseModel
            // was swapped for another type.
            newExpense.HPTitleInsuranceExpenseModel.ValidAmount.Label = AmountTitle;
            newExpense.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("TITLE_INSURANCE_RECEIPTS");
        }

        #endregion

        #region Protected Methods

        protected override Task OnLoad()
        {
            Title = TextSource.GetText("LEGAL_FEES_TITLE_INSURANCE_TITLE");
            Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");
            return base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // With _blockRefresh set, the list on the page is kept and only base.OnRefresh runs.
            if (!_blockRefresh)
            {
                await HPDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);
                ShowDocumentsRepo = true;
                ShowReceiptsRepo = true;
                RedirectUploadToDocumentRepo = false;

                // setup the expense defaults
                UploadDocumentToFolderId = HPDraftState.DocumentFolderId ?? 0;
                UploadDocumentAsFileCategoryId = HPDraftState.DocumentFileCategoryId;

                
                var savedHPLegalTaxTitleInsuranceExpenses = HPDraftState?.GetHPTitleInsuranceExpenses(ExpenseType.hp_TI_TITLE_INSURANCE);

                // Labels are set on the loaded expenses before RefreshExpenses receives them, so
                // they match what ViewModel_ExpenseAdded sets on new ones.
                foreach (var expense in savedHPLegalTaxTitleInsuranceExpenses)
                {
                    expense.HPTitleInsuranceExpenseModel.ValidAmount.Label = AmountTitle;
                    expense.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("TITLE_INSURANCE_RECEIPTS");
                }

                RefreshExpenses(savedHPLegalTaxTitleInsuranceExpenses);
            }

            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            HPDraftState?.UpdateHPTitleInsuranceExpenses(Expenses);
        }

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;
                await base.OnNext();
                if (!IsValid)
                    return;

                // Stored with NextStep before SaveDraft, so the saved draft records the step being
                // moved to.
                HPDraftState?.UpdateHPTitleInsuranceExpenses(Expenses, _pageNodeManager.NextStep);

                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                // Cleared in finally, covering the invalid early return and any exception from
                // saving or navigation.
                IsBusy = false;
            }
        }

        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
                // No IsValid check here: the current list is stored with PreviousStep and saved
                // even when it is incomplete.
                HPDraftState?.UpdateHPTitleInsuranceExpenses(Expenses, _pageNodeManager.PreviousStep);
                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        #endregion
    }
}
