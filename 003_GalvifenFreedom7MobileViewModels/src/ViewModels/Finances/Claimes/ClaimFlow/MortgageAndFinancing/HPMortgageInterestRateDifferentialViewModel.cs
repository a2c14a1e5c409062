/*
 * Backs the claim-flow page for a single mortgage interest rate differential expense held in an HP
 * draft. On refresh it prepares the draft's upload folder, reads this expense type back from the
 * draft, labels each field and the receipt prompt from TextSource, and hands the list to the base
 * class. The same labels are applied in the ExpenseAdded handler, so items created through that
 * event and items rebuilt from the draft show the same text. Next and Back both write the current
 * Expenses into the draft with the target step, save, and then navigate.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing
{
    /// <summary>
    /// The generic argument fixes the item type that ExpenseAdded raises and that Expenses and
    /// RefreshExpenses work with.
    /// </summary>
    public class HPMortgageInterestRateDifferentialViewModel : BaseExpenseViewModel<HPMortgageInterestRateDifferentialExpenseDetailsViewModel>
    {
        public override string StartDateTitle => TextSource.GetText("CLAIMS_DATEOFSERVICE");
        public virtual string OutstandingMortgageTitle => TextSource.GetText("OUTSTANDING_MORTGAGE_ORIGIN");
        public virtual string MortgagePrincipalTitle => TextSource.GetText("MORTGAGE_PRINCIPAL");
        public virtual string OriginInterestRateTitle => TextSource.GetText("LABEL_INTEREST_RATE");
        public virtual string DestinationInterestRateTitle => TextSource.GetText("INTEREST_RATE_DESTINATION");
        public virtual string RemainingTermAtOriginTitle => TextSource.GetText("REMAINING_TERM_ORIGIN");

        /// <summary>
        /// This is null when there is no parameter or its draft is not an HPDraftState, and each ?.
        /// call below then does nothing.
        /// </summary>
        public HPDraftState HPDraftState => _parameter?.DraftState as HPDraftState;

        public HPMortgageInterestRateDifferentialViewModel() : base()
        {
            // The page holds exactly one expense, so the base class is told not to offer adding
            // more.
            CanAddMoreExpenses = false;
            ExpenseAdded += ViewModel_ExpenseAdded;
        }

        private void ViewModel_ExpenseAdded(object sender, HPMortgageInterestRateDifferentialExpenseDetailsViewModel item)
        {
            // The as cast gives null for any other model type; the ! only silences the nullable
            // warning and adds no check.
            var expense = item.ExpenseModel as HPMortgageInterestRateDifferentialExpenseModel;
            expense!.ValidOutstandingMortgageAmount.Label = OutstandingMortgageTitle;
            expense.ValidMortgagePrincipalAmount.Label = MortgagePrincipalTitle;
            expense.ValidOriginInterestAmount.Label = OriginInterestRateTitle;
            expense.ValidDestinationInterestAmount.Label = DestinationInterestRateTitle;
            expense.ValidRemainingTermOrigin.Label = RemainingTermAtOriginTitle;

            item.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("MORTGAGE_INTEREST_RATE_DIFF_RECEIPTS");
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("MORTGAGE_FINANCING_INTEREST_RATE_DIFFERENTIAL_TITLE");
            Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");

            await base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // While refresh is blocked, the page keeps its current list and only the base refresh
            // runs.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            //HP
            await HPDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);
            ShowDocumentsRepo = true;
            ShowReceiptsRepo = true;
            RedirectUploadToDocumentRepo = false;
            // The folder id is read only after SetupUploadDocumentFolder has run above, and a
            // missing id becomes 0.
            UploadDocumentToFolderId = HPDraftState.DocumentFolderId ?? 0;
            UploadDocumentAsFileCategoryId = HPDraftState.DocumentFileCategoryId;

            // The draft returns only the expenses stored under this expense type.
            var expenses = HPDraftState?.GetHPMortgageInterestRateDifferentialExpenses(ExpenseType.MortgageInterestRateDifferential);
            foreach (var expense in expenses)
            {
                var mortExpense = expense.ExpenseModel as HPMortgageInterestRateDifferentialExpenseModel;

                mortExpense!.ValidOutstandingMortgageAmount.Label = OutstandingMortgageTitle;
                mortExpense.ValidMortgagePrincipalAmount.Label = MortgagePrincipalTitle;
                mortExpense.ValidOriginInterestAmount.Label = OriginInterestRateTitle;
                mortExpense.ValidDestinationInterestAmount.Label = DestinationInterestRateTitle;
                mortExpense.ValidRemainingTermOrigin.Label = RemainingTermAtOriginTitle;

                expense.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("MORTGAGE_INTEREST_RATE_DIFF_RECEIPTS");
            }
            //Refresh the list of all expenses
            RefreshExpenses(expenses);

            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // Only the expenses and their type are passed, so the draft is updated without moving
            // its step.
            HPDraftState?.UpdateHPMortgageInterestRateDifferentialExpenses(Expenses, expenseType: ExpenseType.MortgageInterestRateDifferential);
        }

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;

                // The base step sets IsValid, and the draft is written and saved only once it
                // passes.
                await base.OnNext();

                if (!IsValid)
                    return;

                // Storing NextStep before SaveDraft means the saved draft already points at the
                // page being navigated to.
                HPDraftState?.UpdateHPMortgageInterestRateDifferentialExpenses(Expenses, _pageNodeManager.NextStep, ExpenseType.MortgageInterestRateDifferential);

                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, onDoubleTap: true);
            }
            finally
            {
                // The busy flag is cleared on the invalid early return and on exceptions as well.
                IsBusy = false;
            }
        }

        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;

                // Going back skips validation, so even incomplete input is stored with
                // PreviousStep and saved.
                HPDraftState?.UpdateHPMortgageInterestRateDifferentialExpenses(Expenses, _pageNodeManager.PreviousStep, ExpenseType.MortgageInterestRateDifferential);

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
