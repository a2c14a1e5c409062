/*
 * Backs the claim-flow page for a single short-term loan interest expense in an HP draft, where
 * the start of the expense's date range stands for the destination closing date. On refresh it
 * loads the move profile once, reads the destination closing date and, when there is a current
 * move, prepares the draft's upload folder. That date goes into the expenses already listed before
 * the draft's expenses are labelled and passed to RefreshExpenses. On Next the validated expense
 * is written into the draft, its start date is written back as the profile's closing date and sent
 * to the service, and then the draft is saved and navigation continues.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross;
using System.Linq;
using static Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails.HPShortTermLoanInterestExpenseDetailsViewModel;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing
{
    public class HPShortTermLoanInterestViewModel : BaseExpenseViewModel<HPShortTermLoanInterestExpenseDetailsViewModel>
    {
        /// <summary>
        /// This caches the move profile so that the closing date read on refresh and written on
        /// Next come from the same instance.
        /// </summary>
        protected Services.DTO.MoveProfile.MoveProfile _moveProfile;
        public override string StartDateTitle => TextSource.GetText("CLAIMS_DATEOFSERVICE");

        public virtual string ClosingDestinationDateTitle => TextSource.GetText("CLOSING_DATE_DESTINATION");
        public virtual string LoanPrincipalTitle => TextSource.GetText("LABEL_LOAN_PRINCIPAL");
        public virtual string InterestRateTitle => TextSource.GetText("LABEL_INTEREST_RATE_EMPTY");
        public virtual string TotalInterestAccruedTitle => TextSource.GetText("TOTAL_INTEREST_OCCURED");

        protected IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();
        public HPDraftState HPDraftState => _parameter?.DraftState as HPDraftState;

        public HPShortTermLoanInterestViewModel() : base()
        {
            CanAddMoreExpenses = false;
            ExpenseAdded += ViewModel_ExpenseAdded;
        }

        private void ViewModel_ExpenseAdded(object sender, HPShortTermLoanInterestExpenseDetailsViewModel newExpense)
        {
            var shortTermLoanInterestExpense = newExpense.ExpenseModel as HPShortTermLoanInterestExpenseModel;
            // The date range's start field is what holds the destination closing date.
            shortTermLoanInterestExpense!.ValidClosingDestinationeDateRange.StartTitle = ClosingDestinationDateTitle;
            shortTermLoanInterestExpense.ValidLoanPrincipalAmount.Label = LoanPrincipalTitle;
            shortTermLoanInterestExpense.ValidInterestRateAmount.Label = InterestRateTitle;
            shortTermLoanInterestExpense.ValidTotalInterestAccruedAmount.Label = TotalInterestAccruedTitle;
            // Only this handler sets UnlimitedEndDate; the refresh loop below sets just the
            // titles.
            shortTermLoanInterestExpense.ValidClosingDestinationeDateRange.UnlimitedEndDate = true;

            newExpense.ExpenseReceiptModel!.AttachInvoiceMessage = TextSource.GetText("SHORTTERM_LOAN_INTEREST_RECEIPTS");
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("MORTGAGE_FINANCING_SHORT_TERM_LOAN_TITLE");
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

            // With no current move the date stays null, and the loop below then sets each listed
            // expense's start date to null.
            DateTimeOffset? closingDatePurchase = null;
            //Get move profile
            if (AppSettings.CurrentMove != null)
            {
                // The profile is fetched on the first refresh with a current move and reused
                // afterwards.
                if (_moveProfile == null)
                    _moveProfile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);

                var destinationPropertyInfo = _moveProfile?.MoveDetails?.DestinationPropertyInfo;
                // This is null when the profile, its move details or its destination property info
                // is missing.
                closingDatePurchase = destinationPropertyInfo?.ClosingDate;

                //HP
                await HPDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);
                ShowDocumentsRepo = true;
                ShowReceiptsRepo = true;
                RedirectUploadToDocumentRepo = false;
                UploadDocumentToFolderId = HPDraftState.DocumentFolderId ?? 0;
                UploadDocumentAsFileCategoryId = HPDraftState.DocumentFileCategoryId;
            }

            // This updates the expenses in the list before the draft's copies are passed to
            // RefreshExpenses below.
            foreach (var existingExpense in Expenses)
            {
                existingExpense.HPShortTermLoanInterestExpenseModel.ValidClosingDestinationeDateRange.StartDate = closingDatePurchase;
            }

            // The draft returns only expenses stored under the short-term loan interest type.
            var expenses = HPDraftState?.GetHPShortTermLoanInterestExpenses(ExpenseType.ShortTermLoanInterest);
            foreach (var expense in expenses)
            {
                var shortTermLoanInterestExpense = expense.ExpenseModel as HPShortTermLoanInterestExpenseModel;

                shortTermLoanInterestExpense!.ValidClosingDestinationeDateRange.StartTitle = ClosingDestinationDateTitle;
                shortTermLoanInterestExpense.ValidLoanPrincipalAmount.Label = LoanPrincipalTitle;
                shortTermLoanInterestExpense.ValidInterestRateAmount.Label = InterestRateTitle;
                shortTermLoanInterestExpense.ValidTotalInterestAccruedAmount.Label = TotalInterestAccruedTitle;

                expense.ExpenseReceiptModel!.AttachInvoiceMessage = TextSource.GetText("SHORTTERM_LOAN_INTEREST_RECEIPTS");
            }
            //Refresh the list of all expenses
            RefreshExpenses(expenses);

            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // The named argument skips the step parameter, so the draft is updated without moving
            // its position.
            HPDraftState?.UpdateHPShortTermLoanInterestExpenses(Expenses, expenseType: ExpenseType.ShortTermLoanInterest);
        }

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;

                await base.OnNext();

                if (!IsValid)
                    return;

                // This runs only after the base step reports the page valid, and it stores
                // NextStep so the saved draft points forward.
                HPDraftState?.UpdateHPShortTermLoanInterestExpenses(Expenses, _pageNodeManager.NextStep, ExpenseType.ShortTermLoanInterest);

                // The profile update comes before SaveDraft, and the draft is saved and the page
                // moves on whatever the update returns.
                await UpdateMoveProfile(this.Expenses.FirstOrDefault());
                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, onDoubleTap: true);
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

                // Going back skips validation and the profile update.
                HPDraftState?.UpdateHPShortTermLoanInterestExpenses(Expenses, _pageNodeManager.PreviousStep, ExpenseType.ShortTermLoanInterest);
                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// This gives the first expense's start date back to the profile as its closing date, the
        /// reverse of what OnRefresh reads, and reports ServiceSucceeded.
        /// </summary>
        private async Task<bool> UpdateMoveProfile(HPShortTermLoanInterestExpenseDetailsViewModel newExpense)
        {
            var destinationPropertyInfo = _moveProfile?.MoveDetails?.DestinationPropertyInfo;
            if (destinationPropertyInfo != null)
            {
                // A cleared start date sets the profile's closing date to null.
                destinationPropertyInfo.ClosingDate = newExpense.HPShortTermLoanInterestExpenseModel.ValidClosingDestinationeDateRange.StartDate;
            }

            // The update is sent even when the profile has no destination property info to change.
            await LaunchServAction(() => _moveProfileService.UpdateMoveProfile(AppSettings.CurrentMove.MoveId, this._moveProfile), false);

            return ServiceSucceeded;
        }

    }
}
