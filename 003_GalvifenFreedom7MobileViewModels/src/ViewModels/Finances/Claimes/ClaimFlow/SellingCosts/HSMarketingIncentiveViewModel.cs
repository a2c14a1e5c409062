/*
 * Runs the marketing-incentive step of a home-sale claim. Each expense row gets localized field
 * labels, and in the HS draft flow it also gets a receipt prompt. On refresh, the move profile is
 * fetched only while the cached field is empty. Its closing date, listing date and appraised value
 * are written into the rows held at that moment. Uploads are pointed at the draft state's document
 * folder, and the rows are then reloaded from the draft state. Going forward or back stores the
 * rows in the draft state with the target step and saves the draft. Going forward also copies the
 * first row's values back into the cached profile and sends it to the service.
 */
using System;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using System.Threading.Tasks;
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using System.Linq;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HS;


namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.SellingCosts
{
    public class HSMarketingIncentiveViewModel : BaseExpenseViewModel<HPMarketingIncentiveExpenseDetailsModel>
    {
        /// <summary>
        /// Set by the first refresh that has a current move and reused after that.
        /// UpdateMoveProfile changes this same object before sending it.
        /// </summary>
        protected Services.DTO.MoveProfile.MoveProfile _moveProfile;
        /// <summary>
        /// Resolved from the IoC container on every access, because nothing caches it.
        /// </summary>
        protected IMoveProfileService _moveProfileService => MvvmCross.Mvx.IoCProvider.Resolve<IMoveProfileService>();
        public virtual string AmountTitle => TextSource.GetText("COST_OF_MARKETING");
        public override string StartDateTitle => TextSource.GetText("VKLDYUGEGOOODSPD");
        public virtual string FeeTitle => TextSource.GetText("JKCSUOIRMTOFAJBD");
        public virtual string ListingAgreementDateTitle => TextSource.GetText("LISTING_AGREEMENT_DATE");
        public virtual string ClosingDateTitle => TextSource.GetText("CLOSEING_DATE_ORIGIN");
        public virtual string AmendmentDatesTitle => TextSource.GetText("AMENDMENT_DATE_OPTIONAL");
        /// <summary>
        /// This is null when there is no parameter or the draft state is of another type, and then
        /// IsHPDraftState and IsHSDraftState are both false.
        /// </summary>
        public HomeExpensesDraftState HomeExpensesDraftState => _parameter?.DraftState as HomeExpensesDraftState;
        public bool IsHPDraftState => HomeExpensesDraftState is HPDraftState;
        public bool IsHSDraftState => HomeExpensesDraftState is HSDraftState;
        /// <summary>
        /// Every draft-state read and write on this page uses this key, so only marketing-incentive
        /// rows are loaded and saved here.
        /// </summary>
        private ExpenseType _expenseType = ExpenseType.HSMarketingIncentive;

        /// <summary>
        /// The handler labels rows as they are added, using the same labels that OnRefresh applies
        /// to rows loaded from the draft.
        /// </summary>
        public HSMarketingIncentiveViewModel() : base() => ExpenseAdded += ViewModel_ExpenseAdded;

        #region Event Handlers

        private void ViewModel_ExpenseAdded(object sender, HPMarketingIncentiveExpenseDetailsModel newExpense)
        {
            // Setting HasClosingDate to true on every row keeps the closing-date field in use.
            newExpense.HPMarketingIncentiveExpenseModel.HasClosingDate = true;
            newExpense.HPMarketingIncentiveExpenseModel.ValidClosingDateRange.StartTitle = ClosingDateTitle;
            newExpense.ExpenseModel.ValidAmount.Label = AmountTitle;
            newExpense.HPMarketingIncentiveExpenseModel.ValidAmendmentDateRange2.StartTitle = AmendmentDatesTitle;
            newExpense.HPMarketingIncentiveExpenseModel.ValidFee.Label = FeeTitle;
            newExpense.HPMarketingIncentiveExpenseModel.ValidListingAgreementDateRange.StartTitle = ListingAgreementDateTitle;
            if (IsHSDraftState)
            {
                newExpense.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("HS_MARKETING_INCENTIVE_RECEIPTS");
            }
        }

        #endregion

        #region Overrides

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("SELLING_COSTS_MARKETING_INCENTIVE_TITLE");
            Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");
            await base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // While refresh is blocked, the rows are not reloaded, so any edits in progress stay
            // in place.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }
            // These stay null when there is no current move, so the loop below clears the dates
            // and formats a null fee as an empty string.
            DateTimeOffset? closingDate = null;
            DateTimeOffset? listingAgreementDate = null;
            decimal? appraisalValue = null;

            if (AppSettings.CurrentMove != null)
            {
                // The service call happens only while _moveProfile is null, so later refreshes
                // reuse the same object.
                _moveProfile = _moveProfile ?? await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);
                var moveInfo = _moveProfile?.MoveDetails?.HomeOwnerInfo;
                closingDate = closingDate ?? moveInfo?.ClosingDate;
                appraisalValue = appraisalValue ?? moveInfo?.AppraisedValue;
                listingAgreementDate = listingAgreementDate ?? moveInfo?.ListingEffectiveDate;

                await HomeExpensesDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);
                ShowDocumentsRepo = true;
                ShowReceiptsRepo = true;
                RedirectUploadToDocumentRepo = false;
                // A draft state with no folder id uploads to folder 0.
                UploadDocumentToFolderId = HomeExpensesDraftState.DocumentFolderId ?? 0;
                UploadDocumentAsFileCategoryId = HomeExpensesDraftState.DocumentFileCategoryId;
            }

            var expenses = HomeExpensesDraftState?.GetHPMarketingIncentiveExpenses(_expenseType);
            // This loop changes the rows that Expenses holds before RefreshExpenses swaps in the
            // draft rows. The fee is formatted with two decimals, so an appraised value of 250000
            // becomes "250000.00".
            foreach (var expense in Expenses)
            {
                expense.HPMarketingIncentiveExpenseModel.ValidClosingDateRange.StartDate = closingDate;
                expense.HPMarketingIncentiveExpenseModel.ValidListingAgreementDateRange.StartDate = listingAgreementDate;
                expense.HPMarketingIncentiveExpenseModel.ValidFee.StringAmount = $"{appraisalValue:f2}";
            }
            foreach (var expense in expenses)
            {
                expense.HPMarketingIncentiveExpenseModel.HasClosingDate = true;
                expense.HPMarketingIncentiveExpenseModel.ValidClosingDateRange.StartTitle = ClosingDateTitle;
                expense.ExpenseModel.ValidAmount.Label = AmountTitle;
                expense.HPMarketingIncentiveExpenseModel.ValidAmendmentDateRange2.StartTitle = AmendmentDatesTitle;
                expense.HPMarketingIncentiveExpenseModel.ValidFee.Label = FeeTitle;
                expense.HPMarketingIncentiveExpenseModel.ValidListingAgreementDateRange.StartTitle = ListingAgreementDateTitle;
                if (IsHSDraftState)
                {
                    expense.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("HS_MARKETING_INCENTIVE_RECEIPTS");
                }
            }
            RefreshExpenses(expenses);
            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            HomeExpensesDraftState?.UpdateHPMarketingIncentiveExpenses(Expenses, _expenseType);
        }

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;
                // IsValid is checked after the base step runs. When it is false, the method
                // returns without saving or moving on, and finally still clears IsBusy.
                await base.OnNext();
                if (!IsValid)
                {
                    return;
                }
                // The rows are stored together with the next step before the draft is saved.
                HomeExpensesDraftState?.UpdateHPMarketingIncentiveExpenses(Expenses, _expenseType, _pageNodeManager.NextStep);
                await SaveDraft();
                // Only the first row feeds the profile. With no rows, null reaches
                // UpdateMoveProfile and its fields are set to null. The returned flag is not
                // checked, so the page moves on either way.
                await UpdateMoveProfile(Expenses.FirstOrDefault());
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
                HomeExpensesDraftState?.UpdateHPMarketingIncentiveExpenses(Expenses, _expenseType, _pageNodeManager.PreviousStep);
                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion

        /// <summary>
        /// Copies the row's closing date, listing date and fee amount into the cached profile's
        /// home-owner info, sends the whole profile through LaunchServAction, and returns
        /// ServiceSucceeded. When the home-owner info is missing, the profile is sent without
        /// changes.
        /// </summary>
        async Task<bool> UpdateMoveProfile(HPMarketingIncentiveExpenseDetailsModel newExpense)
        {
            var moveInfo = _moveProfile?.MoveDetails?.HomeOwnerInfo;
            if (moveInfo != null)
            {
                moveInfo.ClosingDate = newExpense?.HPMarketingIncentiveExpenseModel?.ValidClosingDateRange?.StartDate;
                moveInfo.ListingEffectiveDate = newExpense?.HPMarketingIncentiveExpenseModel?.ValidListingAgreementDateRange?.StartDate;
                moveInfo.AppraisedValue = newExpense?.HPMarketingIncentiveExpenseModel?.ValidFee?.DecimalAmount;
            }
            await LaunchServAction(() => _moveProfileService.UpdateMoveProfile(AppSettings.CurrentMove.MoveId, _moveProfile), false);
            return ServiceSucceeded;
        }
    }
}
