/*
 * Runs the claim page where the user enters real estate commission expenses with a closing date,
 * amount, description and location. On refresh it fetches the move profile once and takes its
 * closing date. It also sets up the upload folder from the draft state and asks the claim service
 * for a ceiling rate built from the draft's flow details. It then loads, labels and rates the
 * draft's expenses. Next and Back write the expenses back into the draft state with the step to
 * resume at, save the draft and navigate. Next stops if validation fails and otherwise copies the
 * first expense's closing date into the move profile.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HS;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.SellingCosts
{
    public class HSRealEstateCommissionsViewModel : BaseExpenseViewModel<HPDateAmountAndDescriptionExpenseDetailsModel>
    {
        IClaimService _claimService;
        /// <summary>
        /// Resolved from the MvvmCross container on first access and cached in the field
        /// afterwards.
        /// </summary>
        public IClaimService ClaimService => _claimService ?? (_claimService = Mvx.IoCProvider.Resolve<IClaimService>());

        /// <summary>
        /// Filled by OnRefresh and reused by UpdateMoveProfile, which edits its closing date and
        /// sends the whole profile back.
        /// </summary>
        protected Services.DTO.MoveProfile.MoveProfile _moveProfile;
        /// <summary>
        /// Resolved from the container on every access; nothing is cached here.
        /// </summary>
        protected IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();

        public override string StartDateTitle => TextSource.GetText("CLAIMS_DATEOFSERVICE");
        public virtual string ClosingDateTitle => TextSource.GetText("CLOSEING_DATE_ORIGIN");
        public override string LocationTitle => TextSource.GetText("LOCATION_SERVICE_PROVIDER");
        public virtual string AmountTitle => TextSource.GetText("CLAIMS_AMOUNTTAXTITLE");
        public virtual string DescriptionTitle => TextSource.GetText("EJNSBCXGVBUPDJMK");
        public bool IsHPDraftState => HomeExpensesDraftState is HPDraftState;
        public bool IsHSDraftState => HomeExpensesDraftState is HSDraftState;
        /// <summary>
        /// Null when there is no parameter or its draft is another type; OnRefresh reads
        /// DocumentFolderId and UserFlowState.moveId through it directly, so the page expects a
        /// HomeExpensesDraftState.
        /// </summary>
        public HomeExpensesDraftState HomeExpensesDraftState => _parameter?.DraftState as HomeExpensesDraftState;
        /// <summary>
        /// Used both to pick the draft's expenses and as the SubType of the ceiling request, so
        /// loading, saving and rating all go through the same bucket.
        /// </summary>
        ExpenseType _expenseType = ExpenseType.rec;

        public HSRealEstateCommissionsViewModel()
        {
            // Hooked up in the constructor so every expense added later gets the same labels as
            // those loaded in OnRefresh.
            ExpenseAdded += ViewModel_ExpenseAdded;
            CanAddMoreExpenses = false;
        }

        /// <summary>
        /// Repeats the labelling loop in OnRefresh; if the two drift apart, added and loaded
        /// expenses show different titles.
        /// </summary>
        private void ViewModel_ExpenseAdded(object sender, HPDateAmountAndDescriptionExpenseDetailsModel newExpense)
        {
            newExpense.HPDateAmountAndDescriptionExpenseModel.HasClosingDate = true;
            newExpense.HPDateAmountAndDescriptionExpenseModel.ValidClosingDateRange.StartTitle = ClosingDateTitle;
            newExpense.ExpenseModel.ValidAmount.Label = AmountTitle;
            newExpense.HPDateAmountAndDescriptionExpenseModel.ValidDescription.Label = DescriptionTitle;
            newExpense.HPDateAmountAndDescriptionExpenseModel.ValidLocation.Label = LocationTitle;
            if (IsHSDraftState)
            {
                newExpense.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("HS_REAL_ESTATE_COMMISSIONS_RECEIPTS");
            }
        }

        protected async override Task OnLoad()
        {
            Title = TextSource.GetText("SELLING_COSTS_REAL_ESTATE_COMMISSIONS_TITLE");
            Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");


            await base.OnLoad();
        }

        protected async override Task OnRefresh()
        {
            // While _blockRefresh is set, the profile fetch, ceiling call and relabelling are
            // skipped and only the base refresh runs.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            DateTimeOffset? closingDate = null;

            if (AppSettings.CurrentMove!=null)
            {
                // The profile is fetched only once per view model; later refreshes reuse the
                // cached one.
                if (_moveProfile == null)
                    _moveProfile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);

                HomeOwnerPropertyInfo homeOwnerInfo = _moveProfile?.MoveDetails?.HomeOwnerInfo;
                // Stays null when the profile has no home-owner info, and that null is then
                // written as the closing start date below.
                closingDate = closingDate ?? homeOwnerInfo?.ClosingDate;

                await HomeExpensesDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);
                ShowDocumentsRepo = true;
                ShowReceiptsRepo = true;
                RedirectUploadToDocumentRepo = false;
                // A missing folder id falls back to 0.
                UploadDocumentToFolderId = HomeExpensesDraftState.DocumentFolderId ?? 0;
                UploadDocumentAsFileCategoryId = HomeExpensesDraftState.DocumentFileCategoryId;
            }
            
            var province = HomeExpensesDraftState?.UserFlowState?.details?.provinceId;
            // ServiceDate is always today's UTC date, ClosingDate falls back to today when the
            // draft lacks one, and a null sale price converts to 0.
            var ceiling = await ClaimService.CeilingRate(HomeExpensesDraftState.UserFlowState.moveId, new ClaimCeillingRateInput()
            {
                ExpenseCategory = HomeExpensesDraftState?.UserFlowState?.category.ToString(),
                SubType = _expenseType.ToString(),
                Province = province,
                ServiceDate = DateTimeOffset.UtcNow.Date,
                ClosingDate = HomeExpensesDraftState?.UserFlowState?.details?.closingDate ?? DateTimeOffset.UtcNow.Date,
                SalePrice = Convert.ToDecimal( HomeExpensesDraftState?.UserFlowState?.details?.salePrice)
            });

            var expenses = HomeExpensesDraftState?.GetHPDateAmountAndDescriptionExpenses(_expenseType);


            // Touches the expenses currently on screen, before RefreshExpenses is handed the
            // draft's list.
            foreach (var expense in Expenses)
            {
                expense.HPDateAmountAndDescriptionExpenseModel.ValidClosingDateRange.StartDate = closingDate;
            }

            foreach (var expense in expenses)
            {
                expense.HPDateAmountAndDescriptionExpenseModel.HasClosingDate = true;
                expense.HPDateAmountAndDescriptionExpenseModel.ValidClosingDateRange.StartTitle = ClosingDateTitle;
                expense.ExpenseModel.ValidAmount.Label = AmountTitle;
                expense.HPDateAmountAndDescriptionExpenseModel.ValidDescription.Label = DescriptionTitle;
                expense.HPDateAmountAndDescriptionExpenseModel.ValidLocation.Label = LocationTitle;
                if (IsHSDraftState)
                {
                    expense.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("HS_REAL_ESTATE_COMMISSIONS_RECEIPTS");
                }
            }

            // Labels are set before handing the list over, so the base class receives expenses
            // that are already titled.
            RefreshExpenses(expenses);


            foreach (var expense in Expenses)
            {
                expense.HPDateAmountAndDescriptionExpenseModel.CeilingRate = ceiling;
                // For example, with CeilingRate 1000 and CeilingRateWithTax 1130, the message is
                // filled with 1000 and 130.
                expense.HPDateAmountAndDescriptionExpenseModel.BuildCeillingRateStringFunc = arg => string.Format(TextSource.GetText("DYNAMIC_AMOUNT_ENTER_EXCEDS_CELLING_RATE"), arg.CeilingRate, ((arg.CeilingRateWithTax) - arg.CeilingRate));
                // The warning shows only when the entered amount is strictly above the rate with
                // tax, so 1130 passes and 1130.01 does not.
                expense.HPDateAmountAndDescriptionExpenseModel.ShowCeillingRateStringFunc = (arg, v) => v.DecimalAmount > arg.CeilingRateWithTax;
                // Runs the check once right after the functions are attached.
                expense.HPDateAmountAndDescriptionExpenseModel.ValidateCeillingRate("");
            }

            await base.OnRefresh();
        }

        protected async override Task UpdateDraft()
        {
            // Stores the expenses without changing the step to resume at.
            HomeExpensesDraftState?.UpdateHPDateAmountAndDescriptionExpenses(Expenses, _expenseType);
        }

        protected async override Task OnNext()
        {
            try
            {
                IsBusy = true;

                await base.OnNext();

                // When validation fails, nothing is stored or saved and the page stays put; the
                // finally block still clears IsBusy.
                if (!IsValid) return;

                // The next step is stored with the expenses before saving, so a resumed draft
                // continues from there.
                HomeExpensesDraftState?.UpdateHPDateAmountAndDescriptionExpenses(Expenses, _expenseType, _pageNodeManager.NextStep);

                await SaveDraft();

                // Only the first expense's closing date reaches the profile; with no expenses it
                // is set to null.
                await UpdateMoveProfile(Expenses.FirstOrDefault());
                // Navigation goes ahead whatever UpdateMoveProfile returned.
                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                IsBusy = false;
            }
            
        }

        protected async override Task OnBack()
        {
            try
            {
                IsBusy = true;
                // Back also stores and saves, so entered expenses survive going back.
                HomeExpensesDraftState?.UpdateHPDateAmountAndDescriptionExpenses(Expenses, _expenseType, _pageNodeManager.PreviousStep);

                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Returns ServiceSucceeded as left by LaunchServAction; when home-owner info is missing,
        /// the profile is sent without a closing date change.
        /// </summary>
        async Task<bool> UpdateMoveProfile(HPDateAmountAndDescriptionExpenseDetailsModel newExpense)
        {
            var homeOwnerInfo = _moveProfile?.MoveDetails?.HomeOwnerInfo;
            if (homeOwnerInfo != null)
                homeOwnerInfo.ClosingDate = newExpense?.HPDateAmountAndDescriptionExpenseModel?.ValidClosingDateRange?.StartDate;

            await LaunchServAction(() => _moveProfileService.UpdateMoveProfile(AppSettings.CurrentMove.MoveId, _moveProfile), false);
            return ServiceSucceeded;
        }
    }
}
