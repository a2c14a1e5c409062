/*
 * Edits the land-titles-conversion expenses of a home-expenses claim draft as date-and-amount
 * entries. On refresh, unless refresh is blocked, it prepares the draft's upload folder and sends
 * uploads to that folder and file category. It then loads this type's stored entries, relabels
 * them and passes them to the base list. Entries added later get the same labels through the
 * ExpenseAdded handler. Next and Back write the list back to the draft with the step to resume at,
 * save the draft and navigate, in that order.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using System;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.LegalAndTax
{
    public class HSLegalTaxLandTitlesConversionViewModel : BaseExpenseViewModel<HPDateAndAmountExpenseDetailsModel>
    {
        public override string StartDateTitle { get { return TextSource.GetText("CLAIMS_DATEOFSERVICE"); } }
        public virtual string AmountTitle { get { return TextSource.GetText("VBNTELKDSIWPXXVG"); } }
        public HomeExpensesDraftState HomeExpensesDraftState
        {
            get
            {
                // Yields null when no parameter is set or when its draft state is another kind,
                // since the as cast does not throw.
                return _parameter?.DraftState as HomeExpensesDraftState;
            }
        }
        /// <summary>
        /// Selects which of the draft's date-and-amount lists this page reads and writes.
        /// </summary>
        ExpenseType _expenseType = ExpenseType.HpLandTitlesConversion;

        public HSLegalTaxLandTitlesConversionViewModel() : base()
        {
            CanAddMoreExpenses = false;
            // Newly added entries get the same amount label and receipt message that OnRefresh
            // gives to loaded ones.
            ExpenseAdded += ViewModel_ExpenseAdded;
        }

        void ViewModel_ExpenseAdded(object sender, HPDateAndAmountExpenseDetailsModel item)
        {
            item.ExpenseModel.ValidAmount.Label = AmountTitle;
            item.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("HS_LAND_TITLES_CONVERSION_RECEIPTS");
        }

        protected override Task OnLoad()
        {
            Title = TextSource.GetText("LEGAL_FEES_DISCHARGE_LAND_TITLES_CONVERSION_TITLE");
            Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");

            return base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // When refresh is blocked, the draft is not reread and the current list is left as it
            // is.
            if (_blockRefresh)
            {
                await base.OnRefresh();

                return;
            }

            // Awaited first so that DocumentFolderId and DocumentFileCategoryId, read below,
            // reflect the folder for the current move.
            await HomeExpensesDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);

            ShowDocumentsRepo = true;
            ShowReceiptsRepo = true;
            RedirectUploadToDocumentRepo = false;

            // A missing folder id falls back to 0.
            UploadDocumentToFolderId = HomeExpensesDraftState.DocumentFolderId ?? 0;
            UploadDocumentAsFileCategoryId = HomeExpensesDraftState.DocumentFileCategoryId;

            var items = HomeExpensesDraftState?.GetHPDateAndAmountExpenses(_expenseType);

            // Gives loaded entries the same labels that ViewModel_ExpenseAdded gives to new ones.
            foreach (var item in items)
            {
                item.ExpenseModel.ValidAmount.Label = AmountTitle;
                item.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("HS_LAND_TITLES_CONVERSION_RECEIPTS");
            }

            RefreshExpenses(items);

            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(Expenses, _expenseType);
        }

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;

                await base.OnNext();

                // Validation runs in base.OnNext. On failure nothing is written or saved, and
                // finally still clears IsBusy.
                if (!IsValid)
                    return;

                // Stores NextStep with the entries so the draft records the following step. The
                // save completes before navigation starts.
                HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(Expenses, _expenseType, _pageNodeManager.NextStep);

                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter);
            }
            finally { IsBusy = false; }

        }

        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;

                // Back does not validate. It stores the entries as they are, with PreviousStep.
                HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(Expenses, _expenseType, _pageNodeManager.PreviousStep);

                await SaveDraft();

                await _pageNodeManager.Back(this, _parameter);
            }
            finally { IsBusy = false; }
        }
    }
}
