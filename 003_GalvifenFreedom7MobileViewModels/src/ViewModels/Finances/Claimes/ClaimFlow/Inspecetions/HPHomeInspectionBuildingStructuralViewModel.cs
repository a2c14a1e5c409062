/*
 * Drives the expense-entry page for building structural inspection costs in a home-expenses claim,
 * for both HP and HS draft states. Refresh sets up the upload folder and asks the claim service
 * for a ceiling rate built from the move, category, province, closing date and purchase price in
 * the draft's user flow state. It then loads this type's expenses and attaches the rate to each
 * one. The rate logic is kept in _applyCeilingRate so that expenses added later through
 * ExpenseAdded get it too. Next and Back write the expenses back to the draft with the target
 * step, save, and navigate.
 */
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using System;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HS;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using System.ComponentModel.DataAnnotations;
using Galvifen.Freedom7.Mobile.Services;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using MvvmValidation;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Inspecetions
{
    public class HPHomeInspectionBuildingStructuralViewModel : BaseExpenseViewModel<HPDateAndAmountExpenseDetailsModel>
    {
        private IClaimService _claimService;
        /// <summary>
        /// Resolved from the MvvmCross container on first access and cached in _claimService
        /// afterwards.
        /// </summary>
        public IClaimService ClaimService => _claimService ?? (_claimService = Mvx.IoCProvider.Resolve<IClaimService>());


        public override string StartDateTitle => TextSource.GetText("CLAIMS_DATEOFSERVICE");

        public virtual string AmountTitle => TextSource.GetText("CLAIMS_AMOUNTTAXTITLE");

        public HomeExpensesDraftState HomeExpensesDraftState => _parameter
            ?.DraftState as HomeExpensesDraftState;

        /// <summary>
        /// Both flags are false when the draft state is null or of another kind. In that case the
        /// province lookup and the HS receipt message are skipped.
        /// </summary>
        public bool IsHPDraftState => this.HomeExpensesDraftState is HPDraftState;
        public bool IsHSDraftState => this.HomeExpensesDraftState is HSDraftState;
        private ExpenseType _expenseType = ExpenseType.Inspection_Structural_Building;
        /// <summary>
        /// Null until the first full refresh has fetched a ceiling rate; until then, newly added
        /// expenses get no rate.
        /// </summary>
        private Action<HPDateAndAmountExpenseDetailsModel> _applyCeilingRate;
        public HPHomeInspectionBuildingStructuralViewModel() : base()
        {
            this.ExpenseAdded += ViewModel_ExpenseAdded;
        }
        /// <summary>
        /// Gives each new expense the same setup that loaded ones get in OnRefresh: the amount
        /// label, the HS-only receipt message, and the ceiling rate once one is known.
        /// </summary>
        private void ViewModel_ExpenseAdded(object sender, HPDateAndAmountExpenseDetailsModel item)
        {
            item.ExpenseModel.ValidAmount.Label = AmountTitle;
            if (IsHSDraftState)
            {
                item.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("INSPECTION_BUILDING_STRUCTURAL_RECEIPTS");
            }
            _applyCeilingRate?.Invoke(item);
        }
        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("TITLE_HOME_INSP_BUIL_STRUC");
            Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");
            await base.OnLoad();
        }

        protected async override Task OnRefresh()
        {
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            await HomeExpensesDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);

            ShowDocumentsRepo = true;
            ShowReceiptsRepo = true;

            RedirectUploadToDocumentRepo = false;
            UploadDocumentToFolderId = HomeExpensesDraftState.DocumentFolderId ?? 0;
            UploadDocumentAsFileCategoryId = HomeExpensesDraftState.DocumentFileCategoryId;
            // HP drafts use the province of the destination address, and HS drafts use the
            // province in the details. If neither applies, the province sent stays empty; a
            // missing link in the ?. chain sends null.
            string property = string.Empty;
            if (IsHPDraftState)
            {
                property = HomeExpensesDraftState?.UserFlowState?.details?.destinationAddress?.ProvinceId;
            }
            else if (IsHSDraftState)
            {
                property = HomeExpensesDraftState?.UserFlowState?.details?.provinceId;
            }

            // The service date sent is today's UTC date, and the closing date also falls back to
            // today when the draft has none.
            var ceilingRate = await ClaimService.CeilingRate(HomeExpensesDraftState.UserFlowState.moveId, new ClaimCeillingRateInput
            {
                ExpenseCategory = this.HomeExpensesDraftState?.UserFlowState?.category.ToString(),
                SubType = this._expenseType.ToString(),
                Province = property,
                ServiceDate = DateTimeOffset.UtcNow.Date,
                ClosingDate = this.HomeExpensesDraftState?.UserFlowState?.details?.closingDate ?? DateTimeOffset.UtcNow.Date,
                SalePrice = Convert.ToDecimal(HomeExpensesDraftState?.UserFlowState?.details?.purchasePrice)
            });


            var data = this.HomeExpensesDraftState
                ?.GetHPDateAndAmountExpenses(_expenseType);

            // Sets the label and the HS receipt message on the loaded items before they are handed
            // to RefreshExpenses.
            foreach (var item in data)
            {
                item.ExpenseModel.ValidAmount.Label = AmountTitle;
                if (this.IsHSDraftState)
                {
                    item.ExpenseReceiptModel.AttachInvoiceMessage = this.TextSource.GetText("INSPECTION_BUILDING_STRUCTURAL_RECEIPTS");
                }
            }

            RefreshExpenses(data);

            // Each expense gets the rate plus two functions. The message quotes the ceiling rate
            // and its tax part, and it appears only when the entered amount exceeds the rate with
            // tax. For a rate of 500 that is 565 with tax, the message quotes 500 and 65, and it
            // shows for an amount of 600 but not 565. ValidateCeillingRate then runs at once.
            _applyCeilingRate = item =>
            {
                item.HPDateAndAmountExpenseModel.CeilingRate = ceilingRate;
                item.HPDateAndAmountExpenseModel.BuildCeillingRateStringFunc = arg =>
                string.Format(TextSource.GetText("DYNAMIC_AMOUNT_ENTER_EXCEDS_CELLING_RATE"), arg.CeilingRate, (arg.CeilingRateWithTax - arg.CeilingRate));
                item.HPDateAndAmountExpenseModel.ShowCeillingRateStringFunc = (arg, v) => v.DecimalAmount > arg.CeilingRateWithTax;
                item.HPDateAndAmountExpenseModel.ValidateCeillingRate("");
            };
            // Applies the rate to the expenses now in the list; ones added afterwards get it
            // through ViewModel_ExpenseAdded.
            foreach (var item in this.Expenses)
            {
                _applyCeilingRate(item);
            }

            await base.OnRefresh();
        }

        /// <summary>
        /// Writes the current expenses to the draft with no step.
        /// </summary>
        protected override async Task UpdateDraft()
        {
            HomeExpensesDraftState
                    ?.UpdateHPDateAndAmountExpenses(this.Expenses, this._expenseType);
        }

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;

                await base.OnNext();

                // On invalid input, the draft is neither updated nor saved, and no navigation
                // happens.
                if (!IsValid)
                {
                    return;
                }

                // The draft is updated with the next step, saved, and then the page navigates, in
                // that order.
                HomeExpensesDraftState
                    ?.UpdateHPDateAndAmountExpenses(this.Expenses, this._expenseType, _pageNodeManager.NextStep);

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

                // Back writes and saves the expenses without validating them.
                HomeExpensesDraftState
                    ?.UpdateHPDateAndAmountExpenses(this.Expenses, this._expenseType, _pageNodeManager.PreviousStep);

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
