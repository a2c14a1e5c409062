/*
 * Collects a legal fee disbursement expense for either a home purchase (HP) or a home sale (HS)
 * claim draft. Some inputs change with the draft type: the receipt message, and the province and
 * price used to ask the claim service for a ceiling rate. On refresh it sets up the upload folder,
 * fetches that rate and reloads the draft's expenses with their labels. It then gives each expense
 * the rate and the functions that build and show an over-ceiling message. Next validates, updates
 * the draft with the next step, saves and navigates; Back saves with the previous step without
 * validating.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using System.Threading.Tasks;
using MvvmCross;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HS;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing
{
    public class HPLegalTaxLegalFeeDisbursementViewModel : BaseExpenseViewModel<HPLegalFeeDisbursementExpenseDetailsModel>
    {
        #region Title
        public override string StartDateTitle => TextSource.GetText("CLAIMS_DATEOFSERVICE");

        public virtual string AmountTitle => TextSource.GetText("VBNTELKDSIWPXXVG");

        public virtual string ServiceProviderTitle => TextSource.GetText("EJNSBCXGVBUPDJMK");

        public virtual string ServiceLocationTitle => TextSource.GetText("LOCATION_SERVICE_PROVIDER");
        #endregion

        #region Ctor
        public HPLegalTaxLegalFeeDisbursementViewModel()
        {
            CanAddMoreExpenses = false;
            ExpenseAdded +=
                new EventHandler<HPLegalFeeDisbursementExpenseDetailsModel>(ViewModel_ExpenseAdded);
        }
        #endregion

        #region Services
        private IClaimService _claimService;
        /// <summary>
        /// Resolved once on first access and cached in _claimService.
        /// </summary>
        public IClaimService ClaimService => _claimService ?? (_claimService = Mvx.IoCProvider.Resolve<IClaimService>());
        #endregion

        #region Draft
        /// <summary>
        /// The shared base draft type, so this one screen serves both HP and HS flows.
        /// </summary>
        public HomeExpensesDraftState HomeExpensesDraftState
        {
            get
            {
                return _parameter?.DraftState as HomeExpensesDraftState;
            }
        }

        /// <summary>
        /// ViewModel_ExpenseAdded and OnRefresh test only IsHPDraftState, so any non-HP draft gets
        /// the HS receipt message. OnRefresh uses IsHSDraftState to choose the HS province and
        /// price.
        /// </summary>
        public bool IsHPDraftState => HomeExpensesDraftState as HPDraftState != null ? true : false;
        public bool IsHSDraftState => HomeExpensesDraftState as HSDraftState != null ? true : false;
        #endregion

        #region Methods
        /// <summary>
        /// Labels a newly added expense and picks its receipt message by draft type.
        /// </summary>
        private void ViewModel_ExpenseAdded(object sender, HPLegalFeeDisbursementExpenseDetailsModel newExpense)
        {
            var expense = newExpense.ExpenseModel as HPLegalTaxLegalFeeDisbursementExpenseModel;

            expense.ValidAmount.Label = AmountTitle;

            expense.ValidLocation.Label = ServiceLocationTitle;

            expense.ValidServiceProvider.Label = ServiceProviderTitle;

            if (IsHPDraftState)
            {
                newExpense.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("LEGAL_FEES_DISBURSEMENT_RECEIPTS");
            }
            else
            {
                newExpense.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("HS_LEGAL_FEES_DISBURSEMENTS_RECEIPTS");
            }
        }
        #endregion

        #region Override Methods
        protected override Task OnLoad()
        {
            Title = TextSource.GetText("HOME_PURCHASE_LEGALFEE_DISBURSEMENT_TITLE");
            Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");

            // Returns the base task directly instead of awaiting it.
            return base.OnLoad();
        }

        protected override async Task OnRefresh()
        {

			// While refresh is blocked, the folder, ceiling rate and expenses are not reloaded.
			if (_blockRefresh)
			{
				await base.OnRefresh();
				return;
			}

			//Documents
			await this.HomeExpensesDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);
			ShowDocumentsRepo = true;
			ShowReceiptsRepo = true;
			RedirectUploadToDocumentRepo = false;
			// A draft without a folder id uploads to folder 0.
			UploadDocumentToFolderId = this.HomeExpensesDraftState.DocumentFolderId ?? 0;
			UploadDocumentAsFileCategoryId = HomeExpensesDraftState.DocumentFileCategoryId;

			//Get Ceiling Rate limit
			var province = string.Empty;
			// When the draft is neither HP nor HS, the province stays empty and the price stays
			// null.
			decimal? salePrice = null;

            // HP drafts send the destination address province and the purchase price. HS drafts
            // send their own province and the sale price.
            if (IsHPDraftState)
            {
                province = HomeExpensesDraftState?.UserFlowState?.details?.destinationAddress?.ProvinceId;
                salePrice = HomeExpensesDraftState?.UserFlowState?.details?.purchasePrice;
            }
            else if (IsHSDraftState)
            {
                province = HomeExpensesDraftState?.UserFlowState?.details?.provinceId;
                salePrice = HomeExpensesDraftState?.UserFlowState?.details?.salePrice;
            }
            // The service date is today's UTC date, and a missing closing date also falls back to
            // today. Convert.ToDecimal turns a null price into 0. The rate is requested for
            // HP_HPLEGAL_279, while the expenses are loaded for hp_LDF_Legal_Disbursement_Fee.
            var ceilingRate = await ClaimService.CeilingRate(HomeExpensesDraftState.UserFlowState.moveId, new ClaimCeillingRateInput()
            {
                ExpenseCategory = HomeExpensesDraftState?.UserFlowState?.category.ToString(),
                SubType = ExpenseType.HP_HPLEGAL_279.ToString(),
                Province = province,
                ServiceDate = DateTimeOffset.UtcNow.Date,
                ClosingDate = HomeExpensesDraftState?.UserFlowState?.details?.closingDate ?? DateTimeOffset.UtcNow.Date,
                SalePrice = Convert.ToDecimal(salePrice),              
            });

            //Defaults
            var expenses = HomeExpensesDraftState?.GetHPLegalFeeDisbursementExpenses(ExpenseType.hp_LDF_Legal_Disbursement_Fee);
            foreach (var item in expenses)
            {
				// Draft-loaded expenses get the same labels and receipt message as new ones get in
				// ViewModel_ExpenseAdded.
				var expense = item.ExpenseModel as HPLegalTaxLegalFeeDisbursementExpenseModel;

                expense.ValidAmount.Label = AmountTitle;
                expense.ValidLocation.Label = ServiceLocationTitle;
                expense.ValidServiceProvider.Label = ServiceProviderTitle;

                if (IsHPDraftState)
                {
                    item.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("LEGAL_FEES_DISBURSEMENT_RECEIPTS");
                }
                else
                {
                    item.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("HS_LEGAL_FEES_DISBURSEMENTS_RECEIPTS");
                }
            }

            // Runs before the loop below, so the ceiling rate is attached to the expenses that
            // Expenses holds after the refresh.
            RefreshExpenses(expenses);

            // The message gets the ceiling rate and the tax part of it. For example, a rate of
            // 1000 with 1130 including tax formats as 1000 and 130. It is shown only when the
            // amount exceeds 1130, so 1200 shows it and 1130 does not.
            foreach (var newExpense in Expenses)
            {
                newExpense.HPLegalFeeDisbursementExpenseModel.CeilingRate = ceilingRate;
                newExpense.HPLegalFeeDisbursementExpenseModel.BuildCeillingRateStringFunc = arg => string.Format(
                        TextSource.GetText("DYNAMIC_AMOUNT_ENTER_EXCEDS_CELLING_RATE"), arg.CeilingRate,
                        (arg.CeilingRateWithTax - arg.CeilingRate));
                newExpense.HPLegalFeeDisbursementExpenseModel.ShowCeillingRateStringFunc = (arg, v) => v.DecimalAmount > arg.CeilingRateWithTax;
                // Runs the ceiling check for each expense right after its functions are set.
                newExpense.HPLegalFeeDisbursementExpenseModel.ValidateCeillingRate(string.Empty);
            }

            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // Writes the expenses to the draft with no step, unlike OnNext and OnBack.
            HomeExpensesDraftState?.UpdateHPLegalFeeDisbursementExpenses(Expenses, null);
        }

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;

                await base.OnNext();
                // The base class sets IsValid during OnNext. When it is invalid, nothing is saved,
                // and the finally block still clears IsBusy.
                if (!IsValid)
                {
                    return;
                }

                // Upate draft.
                HomeExpensesDraftState?.UpdateHPLegalFeeDisbursementExpenses(Expenses, _pageNodeManager.NextStep);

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

                // Upate draft.
                HomeExpensesDraftState?
                    .UpdateHPLegalFeeDisbursementExpenses(Expenses, _pageNodeManager.PreviousStep);

                // Back saves whatever has been entered, valid or not, then navigates to the
                // previous step.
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
