/*
 * Runs the private-selling-expenses step of a home-sale claim, where each row holds a date, an
 * amount and a description. Refresh first points uploads at the draft state's document folder. It
 * then asks the claim service for a ceiling rate, using the province, closing date and sale price
 * from the flow state. Next it reloads the rows from the draft, labelling them and adding the HS
 * receipt prompt. Finally it gives every row the ceiling and two functions: one builds the
 * over-ceiling message and one decides when that message shows. Forward and back navigation store
 * the rows with the target step and save the draft.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HS;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.SellingCosts
{
    public class HSPrivateSellingExpensesViewModel : BaseExpenseViewModel<HPDateAmountAndDescriptionExpenseDetailsModel>
    {
        IClaimService _claimService;
        /// <summary>
        /// The claim service is resolved on the first access and kept in _claimService after that.
        /// </summary>
        public IClaimService ClaimService => _claimService ?? (_claimService = MvvmCross.Mvx.IoCProvider.Resolve<IClaimService>());
        public override string StartDateTitle => TextSource.GetText("CLAIMS_DATEOFSERVICE");
        public override string LocationTitle => TextSource.GetText("LOCATION_SERVICE_PROVIDER");
        public virtual string AmountTitle => TextSource.GetText("CLAIMS_AMOUNTTAXTITLE");
        public virtual string DescriptionTitle => TextSource.GetText("EJNSBCXGVBUPDJMK");
        public bool IsHPDraftState => HomeExpensesDraftState is HPDraftState;
        public bool IsHSDraftState => HomeExpensesDraftState is HSDraftState;
        public HomeExpensesDraftState HomeExpensesDraftState => _parameter?.DraftState as HomeExpensesDraftState;
        /// <summary>
        /// This value is the key for the draft-state reads and writes and is also sent as SubType
        /// in the ceiling request.
        /// </summary>
        private ExpenseType _expenseType = ExpenseType.HSAdministrativeFeesExpenses;

        public HSPrivateSellingExpensesViewModel() : base() => ExpenseAdded += ViewModel_ExpenseAdded;

        #region Event Handlers

        private void ViewModel_ExpenseAdded(object sender, HPDateAmountAndDescriptionExpenseDetailsModel newExpense)
        {
            newExpense.ExpenseModel.ValidAmount.Label = AmountTitle;
            newExpense.ExpenseModel.ValidLocation.Label = LocationTitle;
            newExpense.HPDateAmountAndDescriptionExpenseModel.ValidDescription.Label = DescriptionTitle;
            if (IsHSDraftState)
            {
                newExpense.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("HS_PRIVATE_SELLING_RECEIPTS");
            }
        }

        #endregion

        #region Overrides

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("SELLING_COSTS_PRIVATE_EXPENSES_TITLE");
            Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");
            await base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            // The folder is set up whether or not there is a current move, so a null MoveId can be
            // passed.
            await HomeExpensesDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);
            ShowDocumentsRepo = true;
            ShowReceiptsRepo = true;
            RedirectUploadToDocumentRepo = false;
            UploadDocumentToFolderId = HomeExpensesDraftState.DocumentFolderId ?? 0;
            UploadDocumentAsFileCategoryId = HomeExpensesDraftState.DocumentFileCategoryId;

            var province = HomeExpensesDraftState?.UserFlowState?.details?.provinceId;
            // ServiceDate is today's UTC date, and ClosingDate falls back to that date when the
            // flow state has none. Convert.ToDecimal turns a missing sale price into 0. The flow
            // state's moveId and category are read without null checks here.
            var ceilling = await ClaimService.CeilingRate(HomeExpensesDraftState.UserFlowState.moveId, new ClaimCeillingRateInput
            {
                ExpenseCategory = HomeExpensesDraftState?.UserFlowState?.category.ToString(),
                SubType = _expenseType.ToString(),
                Province = province,
                ServiceDate = DateTimeOffset.UtcNow.Date,
                ClosingDate = HomeExpensesDraftState?.UserFlowState?.details?.closingDate ?? DateTimeOffset.UtcNow.Date,
                SalePrice = Convert.ToDecimal(HomeExpensesDraftState?.UserFlowState?.details?.salePrice),
            });
            var expenses = HomeExpensesDraftState?.GetHPDateAmountAndDescriptionExpenses(_expenseType);
            foreach (var expense in expenses)
            {
                expense.ExpenseModel.ValidAmount.Label = AmountTitle;
                expense.ExpenseModel.ValidLocation.Label = LocationTitle;
                expense.HPDateAmountAndDescriptionExpenseModel.ValidDescription.Label = DescriptionTitle;
                if (IsHSDraftState)
                {
                    expense.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("HS_PRIVATE_SELLING_RECEIPTS");
                }
            }

            RefreshExpenses(expenses);

            // The ceiling is attached after RefreshExpenses, so it lands on the rows that are now
            // in Expenses. ExpenseAdded does not set it, so rows added later do not get it from
            // here.
            foreach (var expense in Expenses)
            {
                expense.HPDateAmountAndDescriptionExpenseModel.CeilingRate = ceilling;
                expense.HPDateAmountAndDescriptionExpenseModel.BuildCeillingRateStringFunc = arg =>
                {
                    // The message gets the ceiling and the tax part. For example, CeilingRate 1000
                    // and CeilingRateWithTax 1130 produce the arguments 1000 and 130.
                    return string.Format(TextSource.GetText("DYNAMIC_AMOUNT_ENTER_EXCEDS_CELLING_RATE"), arg.CeilingRate, arg.CeilingRateWithTax - arg.CeilingRate);
                };
                expense.HPDateAmountAndDescriptionExpenseModel.ShowCeillingRateStringFunc = (arg, v) =>
                {
                    // The comparison is strict, so with a ceiling including tax of 1130, an amount
                    // of 1130 shows no message but 1130.01 does.
                    return (v.DecimalAmount > arg.CeilingRateWithTax);
                };
                // Running the check right away lets loaded amounts that already exceed the ceiling
                // show the message without further input.
                expense.HPDateAmountAndDescriptionExpenseModel.ValidateCeillingRate("");
            }
            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            HomeExpensesDraftState?.UpdateHPDateAmountAndDescriptionExpenses(Expenses, _expenseType);
        }

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;
                // When base.OnNext leaves IsValid false, the method returns before anything is
                // saved, and finally still clears IsBusy.
                await base.OnNext();
                if (!IsValid)
                {
                    return;
                }
                // The rows are stored together with the next step before the draft is saved.
                HomeExpensesDraftState?.UpdateHPDateAmountAndDescriptionExpenses(Expenses, _expenseType, _pageNodeManager.NextStep);
                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, true);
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
                // Going back stores and saves the rows with the previous step and does not check
                // validity first.
                HomeExpensesDraftState?.UpdateHPDateAmountAndDescriptionExpenses(Expenses, _expenseType, _pageNodeManager.PreviousStep);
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
