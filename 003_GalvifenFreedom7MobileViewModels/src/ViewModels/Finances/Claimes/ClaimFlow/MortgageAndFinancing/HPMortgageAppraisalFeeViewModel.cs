/*
 * Drives the appraisal-fee step of a home expense claim, handling both the HP and HS draft types
 * found in the navigation parameter's draft state. OnRefresh points uploads at the draft's
 * document folder and loads the draft's HomeAppraisal date-and-amount expenses. It then fetches a
 * ceiling rate from the claim service and attaches it, with message and visibility rules, to each
 * expense. OnNext and OnBack copy the edited Expenses back into the draft with the next or
 * previous step, save it and then navigate, with IsBusy set for the whole sequence.
 */
using System;
using System.Threading.Tasks;
using MvvmCross;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HS;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing
{
    public class HPMortgageAppraisalFeeViewModel : BaseExpenseViewModel<Models.DataModels.ExpenseDetails.HPDateAndAmountExpenseDetailsModel>
    {
        IClaimService _claimService;
        /// <summary>
        /// Resolved from the MvvmCross IoC container on first use, then reused from _claimService.
        /// </summary>
        public IClaimService ClaimService => _claimService ?? (_claimService = _claimService = Mvx.IoCProvider.Resolve<IClaimService>());


        public override string StartDateTitle => TextSource.GetText("CLAIMS_DATEOFSERVICE");
        public virtual string AmountTitle => TextSource.GetText("CLAIMS_AMOUNTTAXTITLE");

        /// <summary>
        /// Null when there is no parameter or its draft state is not a HomeExpensesDraftState, and
        /// both flags below are then false.
        /// </summary>
        public HomeExpensesDraftState HomeExpensesDraftState => _parameter?.DraftState as HomeExpensesDraftState;

        public bool IsHPDraftState => HomeExpensesDraftState is HPDraftState;

        public bool IsHSDraftState => HomeExpensesDraftState is HSDraftState;

        public HPMortgageAppraisalFeeViewModel()
        {
            // OnRefresh sets CanAddMoreExpenses again for each draft type, so the value it sets
            // there is the one in force after a refresh.
            if (IsHSDraftState)
            {
                CanAddMoreExpenses = true;
            }
            ExpenseAdded += ViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Gives expenses added on this page the same amount label, and for HS the same receipt
        /// message, that OnRefresh puts on expenses loaded from the draft.
        /// </summary>
        void ViewModel_ExpenseAdded(object sender, Models.DataModels.ExpenseDetails.HPDateAndAmountExpenseDetailsModel item)
        {
            item.ExpenseModel.ValidAmount.Label = AmountTitle;
            if (IsHSDraftState)
            {
                item.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("HS_MORTGAGE_APPRAISAL_FEE_RECEIPTS");
            }
        }

        protected override async Task OnLoad()
        {
            // The two checks are independent, so if the draft is neither type, Title and
            // Instruction are not set here.
            if (IsHPDraftState)
            {
                Title = TextSource.GetText("MORTGAGE_FINANCING_APPRAISAL_FEE_TITLE");
                Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");
            }
            if (IsHSDraftState)
            {
                Title = TextSource.GetText("HOME_APPRAISAL_FEE_TITLE");
                Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");
            }

            await base.OnLoad();
        }

        protected override async Task OnRefresh()
        {


            // While refresh is blocked, only the base refresh runs: Expenses are not reloaded from
            // the draft and no ceiling rate is fetched.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }
            // The folder is set up before DocumentFolderId and DocumentFileCategoryId are read,
            // and a missing folder id becomes 0.
            await HomeExpensesDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);
            ShowDocumentsRepo = true;
            ShowReceiptsRepo = true;
            RedirectUploadToDocumentRepo = false;
            UploadDocumentToFolderId = HomeExpensesDraftState.DocumentFolderId ?? 0;
            UploadDocumentAsFileCategoryId = HomeExpensesDraftState.DocumentFileCategoryId;
            var destinationProvinceId = string.Empty;
            decimal? price = null;

            // HP reads the destination province and purchase price and turns off adding expenses,
            // while HS reads the origin province and sale price and turns it on.
            if (IsHPDraftState)
            {
                destinationProvinceId = HomeExpensesDraftState?.UserFlowState?.details?.destinationAddress?.ProvinceId;
                price = HomeExpensesDraftState?.UserFlowState?.details?.purchasePrice;
                CanAddMoreExpenses = false;
            }
            else if (IsHSDraftState)
            {
                destinationProvinceId = HomeExpensesDraftState?.UserFlowState?.details?.originAddress?.ProvinceId;
                price = HomeExpensesDraftState?.UserFlowState?.details?.salePrice;
                CanAddMoreExpenses = true;
            }

            // Convert.ToDecimal on a null price returns 0, so a missing price is sent as a
            // SalePrice of 0. A missing closing date falls back to today's UTC date, the same
            // value sent as ServiceDate.
            ClaimCeilling celling = await ClaimService.CeilingRate(HomeExpensesDraftState.UserFlowState.moveId,
                                      new ClaimCeillingRateInput
                                      {
                                          ExpenseCategory = HomeExpensesDraftState?.UserFlowState?.category.ToString(),
                                          SubType = ExpenseType.HomeAppraisal.ToString(),
                                          Province = destinationProvinceId,
                                          ServiceDate = DateTimeOffset.UtcNow.Date,
                                          ClosingDate = HomeExpensesDraftState?.UserFlowState?.details?.closingDate ?? DateTimeOffset.UtcNow.Date,
                                          SalePrice = Convert.ToDecimal(price)
                                      });
            // Labels are set on the draft's models before RefreshExpenses, so the page shows them
            // from the start.
            var models = HomeExpensesDraftState?.GetHPDateAndAmountExpenses(ExpenseType.HomeAppraisal);
            foreach (var item in models)
            {
                item.ExpenseModel.ValidAmount.Label = AmountTitle;

                if (IsHSDraftState)
                {
                    item.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("HS_MORTGAGE_APPRAISAL_FEE_RECEIPTS");
                }
            }
            RefreshExpenses(models);
            // Loops over Expenses after RefreshExpenses, so the ceiling settings go onto the items
            // the page now holds.
            foreach (var item_ in Expenses)
            {
                item_.HPDateAndAmountExpenseModel.CeilingRate = celling;
                // The message receives the ceiling and its tax part: a CeilingRate of 300 with a
                // CeilingRateWithTax of 345 formats as 300 and 45.
                item_.HPDateAndAmountExpenseModel.BuildCeillingRateStringFunc = (arg) => String.Format(TextSource.GetText("DYNAMIC_AMOUNT_ENTER_EXCEDS_CELLING_RATE"), arg.CeilingRate, arg.CeilingRateWithTax - arg.CeilingRate);

                if (IsHPDraftState)
                {
                    // HP never shows the ceiling message.
                    item_.HPDateAndAmountExpenseModel.ShowCeillingRateStringFunc = (arg, v) => false;
                }
                else if (IsHSDraftState)
                {
                    // HS shows it only when the entered amount exceeds the ceiling with tax: 350
                    // against 345 shows it, while 345 does not.
                    item_.HPDateAndAmountExpenseModel.ShowCeillingRateStringFunc = (arg, v) => v.DecimalAmount > arg.CeilingRateWithTax;
                }

                // Evaluated right away, so the message state matches the ceiling just attached.
                item_.HPDateAndAmountExpenseModel.ValidateCeillingRate("");
            }

            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // Writes the current Expenses into the draft without a step, whereas OnNext and OnBack
            // pass one.
            HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(Expenses, ExpenseType.HomeAppraisal);
        }

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;

                await base.OnNext();

                // An invalid page returns before the draft is updated, saved or navigated, and the
                // finally block still clears IsBusy.
                if (!IsValid)
                {
                    return;
                }

                // The draft is updated with the next step before SaveDraft, so the saved draft
                // holds both the edits and that step.
                HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(Expenses, ExpenseType.HomeAppraisal, _pageNodeManager.NextStep);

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

                // Going back skips validation, so entries are written to the draft and saved as
                // they stand, with the previous step.
                HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(Expenses, ExpenseType.HomeAppraisal, _pageNodeManager.PreviousStep);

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
