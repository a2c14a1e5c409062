/*
 * Drives the claim step for mortgage discharge fee expenses, where more than one row may be
 * entered. Rows are read from the home-expenses draft state in the navigation parameter, given the
 * receipt hint and amount label, and passed to RefreshExpenses. Rows added later get the same two
 * texts through the ExpenseAdded handler. OnNext validates, writes the rows back with the next
 * step, saves and navigates. OnBack does the same with the previous step but without validation.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing
{
    public class HSMortgageDischargeFeeViewModel : BaseExpenseViewModel<HPDateAndAmountExpenseDetailsModel>
    {
        public override string StartDateTitle => TextSource.GetText("CLAIMS_DATEOFSERVICE");
        public virtual string AmountTitle => TextSource.GetText("VBNTELKDSIWPXXVG");

        /// <summary>
        /// Null when the parameter is missing or carries another draft type; OnRefresh dereferences
        /// it directly, so this page expects a HomeExpensesDraftState.
        /// </summary>
        public HomeExpensesDraftState HomeExpensesDraftState => _parameter?.DraftState as HomeExpensesDraftState;

        private ExpenseType _expenseType = ExpenseType.HS_MORTGAGE_DISCHARGE_FEE;

        public HSMortgageDischargeFeeViewModel()
        {
            // Lets the user add rows beyond the first one.
            CanAddMoreExpenses = true;
            ExpenseAdded += new System.EventHandler<HPDateAndAmountExpenseDetailsModel>(HSMortgageDischargeFeeViewModel_ExpenseAdded);
        }

        /// <summary>
        /// Applied to each newly added row; OnRefresh sets the same two texts on rows read from the
        /// draft, so a change here belongs there too.
        /// </summary>
        private void HSMortgageDischargeFeeViewModel_ExpenseAdded(object sender, HPDateAndAmountExpenseDetailsModel e)
        {
            e.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("ORIGIN_SALE_AGREEMENT");
            e.ExpenseModel.ValidAmount.Label = AmountTitle;
        }

        protected override Task OnLoad()
        {
            Title = TextSource.GetText("TITLE_MORTGAGE_DISCHARGE");
            Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");
            return base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // When refresh is blocked, the draft is not reread and only the base refresh runs.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            // Awaited before the folder and category ids are read below.
            await HomeExpensesDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);

            ShowDocumentsRepo = true;
            ShowReceiptsRepo = true;
            RedirectUploadToDocumentRepo = false;

            // A null folder id becomes 0.
            UploadDocumentToFolderId = HomeExpensesDraftState.DocumentFolderId.GetValueOrDefault();
            UploadDocumentAsFileCategoryId = HomeExpensesDraftState.DocumentFileCategoryId;

            var expenses = HomeExpensesDraftState?.GetHPDateAndAmountExpenses(_expenseType);
            foreach (var item in expenses)
            {
                item.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("ORIGIN_SALE_AGREEMENT");
                item.ExpenseModel.ValidAmount.Label = AmountTitle;
            }

            RefreshExpenses(expenses);
            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // Copies the rows into the draft state without saving it or navigating.
            HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(Expenses, _expenseType);
        }

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;

                await base.OnNext();
                // Returns before the draft is touched or navigation happens; the finally block
                // still clears IsBusy.
                if (!IsValid)
                    return;

                // Updating and saving come before navigation so the stored draft is current when
                // the next page loads.
                HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(Expenses, _expenseType, _pageNodeManager.NextStep);

                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter);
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

                // There is no validity check here, so incomplete rows are saved when moving back.
                HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(Expenses, _expenseType, _pageNodeManager.PreviousStep);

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
