/*
 * Runs the courier service expense page for both home purchase and home sale flows. It works
 * through the common HomeExpensesDraftState and the fixed expense type
 * Hms_I_LegalTaxCourierService. Each expense uses the date, amount and start time details model,
 * whose model holds a closing date range as well as the service date and amount. On refresh it
 * copies the closing date from the user flow state onto the expenses already on the page, then
 * labels and loads the saved expenses of that type. The HS receipt message is set only when the
 * draft state is an HSDraftState. Leaving stores the list with the next or previous step, saves
 * the draft and navigates, and OnNext stops when IsValid is false.
 */
#region Usings

using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HS;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using System;
using System.Threading.Tasks;

#endregion

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing.LegalTax
{
    public class HSLegalTaxCourierServiceViewModel : BaseExpenseViewModel<HPDateAmountAndStartTimeExpenseDetailsModel>
    {

        #region Public Properties

        public override string StartDateTitle => TextSource.GetText("CLAIMS_DATEOFSERVICE");
        public virtual string ClosingDestinationDateTitle => TextSource.GetText("CLOSEING_DATE_ORIGIN");
        public virtual string AmountTitle => TextSource.GetText("VBNTELKDSIWPXXVG");

        /// <summary>
        /// Typed as the shared base draft state so either an HP or an HS draft can drive this page;
        /// null when the parameter's draft state is not a HomeExpensesDraftState.
        /// </summary>
        public HomeExpensesDraftState HomeExpensesDraftState => _parameter?.DraftState as HomeExpensesDraftState;
        /// <summary>
        /// Both flags are false when HomeExpensesDraftState is null, since is returns false for
        /// null.
        /// </summary>
        public bool IsHPDraftState => HomeExpensesDraftState is HPDraftState;
        public bool IsHSDraftState => HomeExpensesDraftState is HSDraftState;

        /// <summary>
        /// Set once here and never reassigned in this class, so every read and write below uses the
        /// same type.
        /// </summary>
        ExpenseType _expenseType = ExpenseType.Hms_I_LegalTaxCourierService;

        #endregion

        #region Constructors

        public HSLegalTaxCourierServiceViewModel()
        {
            ExpenseAdded += ViewModel_ExpenseAdded;
        }

        #endregion

        #region Private Methods

        private void ViewModel_ExpenseAdded(object sender, HPDateAmountAndStartTimeExpenseDetailsModel item)
        {
            // New expenses get the same titles that OnRefresh puts on loaded ones; the receipt
            // message below is set only for HS drafts, so in HP drafts the message stays as the
            // details model starts it.
            var model = item.HPAttendingAttorneyFeesExpenseModel;
            model.ValidClosingDestinationDateRange.StartTitle = ClosingDestinationDateTitle;
            model.ValidAmount.Label = AmountTitle;

            if (IsHSDraftState)
            {
                item.ExpenseReceiptModel.AttachInvoiceMessage =
                    TextSource.GetText("HS_LEGAL_TAX_COURIER_SERVICE_RECEIPTS");
            }
        }

        #endregion


        #region Protected Methods

        protected override Task OnLoad()
        {
            Title = TextSource.GetText("LEGAL_FEES_COURIER_SERVICE_TITLE");
            Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");
            return base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            if (!_blockRefresh)
            {
                await HomeExpensesDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);
                ShowDocumentsRepo = true;
                ShowReceiptsRepo = true;
                RedirectUploadToDocumentRepo = false;


                // setup the expense defaults
                UploadDocumentToFolderId = HomeExpensesDraftState.DocumentFolderId ?? 0;
                // A null DocumentFolderId becomes folder 0 in the line above; the category id is
                // copied as is.
                UploadDocumentAsFileCategoryId = HomeExpensesDraftState.DocumentFileCategoryId;
 

                // Set the closing date for all the expenses 
                foreach (var item in Expenses)
                {
                    // Runs over the expenses already held by the page, before RefreshExpenses gets
                    // the saved list; a missing flow state or details object leaves the closing
                    // start date null.
                    item.HPAttendingAttorneyFeesExpenseModel.ValidClosingDestinationDateRange.StartDate =
                        HomeExpensesDraftState?.UserFlowState?.details?.closingDate;
                }

                // Read with the same _expenseType that UpdateDraft, OnNext and OnBack pass when
                // they write the list.
                var savedHPLegalTaxCourierSerivceExpenses =
                    HomeExpensesDraftState?.GetHPDateAmountAndStartTimeExpenses(_expenseType);


                // Mirrors ViewModel_ExpenseAdded on the loaded expenses, so saved and new entries
                // show the same titles and, in HS drafts, the same receipt message.
                foreach (var expense in savedHPLegalTaxCourierSerivceExpenses)
                {
                    var model = expense.HPAttendingAttorneyFeesExpenseModel;
                    model.ValidClosingDestinationDateRange.StartTitle = ClosingDestinationDateTitle;
                    model.ValidAmount.Label = AmountTitle;

                    if (IsHSDraftState)
                    {
                        expense.ExpenseReceiptModel.AttachInvoiceMessage =
                            TextSource.GetText("HS_LEGAL_TAX_COURIER_SERVICE_RECEIPTS");
                    }
                }



                RefreshExpenses(savedHPLegalTaxCourierSerivceExpenses);
            }

            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            HomeExpensesDraftState?.UpdateHPDateAmountAndStartTimeExpenses(Expenses, _expenseType);
        }

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;
                await base.OnNext();
                if (!IsValid)
                    return;

                // NextStep is stored with the list before SaveDraft, so the saved draft holds the
                // step being moved to.
                HomeExpensesDraftState?.UpdateHPDateAmountAndStartTimeExpenses(Expenses, _expenseType,
                    _pageNodeManager.NextStep);

                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                // The finally block clears IsBusy on the invalid return and on failures in saving
                // or navigation.
                IsBusy = false;
            }
        }

        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
                // Back skips the IsValid check and saves the list with PreviousStep as it stands.
                HomeExpensesDraftState?.UpdateHPDateAmountAndStartTimeExpenses(Expenses, _expenseType,
                    _pageNodeManager.PreviousStep);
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
