/*
 * Collects one bridge financing interest expense for a home purchase claim draft, along with the
 * sale and purchase closing dates. On refresh it loads the current move's profile once and keeps
 * it in _moveProfile. It points uploads at the draft's document folder, reads both closing dates
 * from the profile and reloads the expenses stored in HPDraftState. Next validates the page,
 * writes the expenses to the draft with the next step, copies the first expense's closing dates
 * back into the profile, saves and moves forward. Back skips validation and saves with the
 * previous step.
 */
using System;
using System.Linq;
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

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing
{
    /// <summary>
    /// CanAddMoreExpenses is turned off in the constructor. Labels are applied in two places:
    /// ExpenseAdded covers new expenses and OnRefresh covers expenses loaded from the draft.
    /// </summary>
    public class HPBridgeFinancingInterestViewModel : BaseExpenseViewModel<HPBridgeFinancingInterestExpenseDetailsModel>
    {
        #region Properties
        /// <summary>
        /// Fetched only on the first refresh that has a current move, then reused.
        /// UpdateMoveProfile edits this same instance and sends it back to the service.
        /// </summary>
        protected Services.DTO.MoveProfile.MoveProfile _moveProfile;
        #endregion

        #region Title
        public override string StartDateTitle => TextSource.GetText("DATE_FIRM_SALE");

        public virtual string ClosingDatePurchaseTitle => TextSource.GetText("CLOSING_DATE_PURCHASE");

        public virtual string ClosingDateSaleTitle => TextSource.GetText("CLOSING_DATE_SALE");

        public virtual string LoanAmountTitle => TextSource.GetText("LOAN_AMOUNR");

        public virtual string ItemizedInterestTitle => TextSource.GetText("ITEMIZE_INTREST_CHARGES");
        #endregion

        /// <summary>
        /// Null when there is no parameter or its draft is not an HPDraftState. The ?. calls below
        /// then skip their draft update.
        /// </summary>
        public HPDraftState HPDraftState
        {
            get
            {
                return _parameter?.DraftState as HPDraftState;
            }
        }

        #region Ctor
        public HPBridgeFinancingInterestViewModel()
        {
            CanAddMoreExpenses = false;
            ExpenseAdded +=
                new EventHandler<HPBridgeFinancingInterestExpenseDetailsModel>(ViewModel_ExpenseAdded);
        }
        #endregion

        #region Services
        /// <summary>
        /// Resolved from the MvvmCross container on every access rather than stored in a field.
        /// </summary>
        protected IMoveProfileService _moveProfileService
        {
            get
            {
                return Mvx.IoCProvider.Resolve<IMoveProfileService>();
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Each closing date is kept as the StartDate of its range, and both ranges are opened with
        /// no end date. OnRefresh and UpdateMoveProfile read only StartDate.
        /// </summary>
        private void ViewModel_ExpenseAdded(object sender, HPBridgeFinancingInterestExpenseDetailsModel newExpense)
        {
            var expense = newExpense.ExpenseModel as HPBridgeFinancingInterestExpenseModel;

            expense.ValidLoanAmount.Label = LoanAmountTitle;

            expense.ValidItemizedInterestChargesAmount.Label = ItemizedInterestTitle;

            expense.ValidClosingPurchaseDateRange.StartTitle = ClosingDatePurchaseTitle;
            expense.ValidClosingSaleDateRange.StartTitle = ClosingDateSaleTitle;

            expense.ValidClosingPurchaseDateRange.UnlimitedEndDate = true;
            expense.ValidClosingSaleDateRange.UnlimitedEndDate = true;

            newExpense.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("BRIDGE_FINANCING_INTEREST_RECEIPTS");
        }
        #endregion

        #region Override Methods
        protected override async Task OnLoad()
        {
            // Screen text is set before the base load runs.
            Title = TextSource.GetText("MORTGAGE_FINANCING_BRIDGE_FINANCING_TITLE");

            Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");

            await base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // While refresh is blocked, the profile and draft are not reloaded, so the expenses
            // being edited stay as they are.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            // Both dates stay null when there is no current move, so the ranges below get a null
            // start.
            DateTimeOffset? closingDateSale = null;
            DateTimeOffset? closingDatePurchase = null;
            if (AppSettings.CurrentMove != null)
            {
                // This check means the profile service is called at most once per view model
                // instance.
                if (_moveProfile == null)
                {
                    _moveProfile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);
                }

                // The sale closing date comes from the homeowner info and the purchase closing
                // date from the destination property. Either is null if its section is missing.
                var destination = _moveProfile?.MoveDetails?.DestinationPropertyInfo;
                var homeowner = _moveProfile?.MoveDetails?.HomeOwnerInfo;
                closingDateSale = homeowner?.ClosingDate;
                closingDatePurchase = destination?.ClosingDate;

                //Documents
                await HPDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);
                ShowDocumentsRepo = true;
                ShowReceiptsRepo = true;
                RedirectUploadToDocumentRepo = false;
                // A draft without a folder id uploads to folder 0.
                UploadDocumentToFolderId = this.HPDraftState.DocumentFolderId ?? 0;
                UploadDocumentAsFileCategoryId = HPDraftState.DocumentFileCategoryId;
            }

            //Get the Bridge Financing Interest Expenses
            var bridgeFinancingInterestExpenses =
                HPDraftState?.GetHPBridgeFinancingInterestExpenses(ExpenseType.HP_HPBRIDGEFINANCING_213);

            //Set the closing dates
            foreach (var item in Expenses)
            {
                // The closing dates are set on items already in Expenses, before RefreshExpenses
                // receives the list loaded from the draft.
                var model = item.HPBridgeFinancingInterestExpenseModel;
                model.ValidClosingPurchaseDateRange.StartDate = closingDatePurchase;
                model.ValidClosingSaleDateRange.StartDate = closingDateSale;
            }

            foreach (var expenses in bridgeFinancingInterestExpenses)
            {
                // Expenses loaded from the draft get the same labels and receipt message that
                // ViewModel_ExpenseAdded gives new ones.
                var expense = expenses.HPBridgeFinancingInterestExpenseModel;

                expense.ValidLoanAmount.Label = LoanAmountTitle;

                expense.ValidItemizedInterestChargesAmount.Label = ItemizedInterestTitle;

                expense.ValidClosingPurchaseDateRange.StartTitle = ClosingDatePurchaseTitle;
                expense.ValidClosingSaleDateRange.StartTitle = ClosingDateSaleTitle;

                expenses.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("BRIDGE_FINANCING_INTEREST_RECEIPTS");
            }

            // Hands the draft's list to the base class, which fills Expenses from it.
            RefreshExpenses(bridgeFinancingInterestExpenses);

            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // Writes the expenses to the draft with no step, unlike OnNext and OnBack, which
            // record where navigation goes.
            HPDraftState?.UpdateHPBridgeFinancingInterestExpenses(Expenses, null,ExpenseType.HP_HPBRIDGEFINANCING_213);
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
                HPDraftState?.UpdateHPBridgeFinancingInterestExpenses(Expenses, _pageNodeManager.NextStep, ExpenseType.HP_HPBRIDGEFINANCING_213);
                 
                // Only the first expense's closing dates are copied into the move profile.
                await UpdateMoveProfile(Expenses.FirstOrDefault());

                // The draft is updated before it is saved, and navigation happens only after both
                // steps.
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
                HPDraftState?
                    .UpdateHPBridgeFinancingInterestExpenses(Expenses, _pageNodeManager.PreviousStep, ExpenseType.HP_HPBRIDGEFINANCING_213);

                // Back saves whatever has been entered, valid or not.
                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// A profile section is updated only when it exists. For example, with no
        /// DestinationPropertyInfo, only the sale closing date changes before the profile is sent.
        /// The return value is ServiceSucceeded as set by LaunchServAction.
        /// </summary>
        private async Task<bool> UpdateMoveProfile(HPBridgeFinancingInterestExpenseDetailsModel newExpense)
        {
            var homeOwner = _moveProfile?.MoveDetails?.HomeOwnerInfo;
            if (homeOwner != null)
            {
                homeOwner.ClosingDate = newExpense.HPBridgeFinancingInterestExpenseModel.ValidClosingSaleDateRange.StartDate;
            }

            var destination = _moveProfile?.MoveDetails?.DestinationPropertyInfo;
            if (destination != null)
            {
                destination.ClosingDate = newExpense.HPBridgeFinancingInterestExpenseModel.ValidClosingPurchaseDateRange.StartDate;
            }

            await LaunchServAction(() => _moveProfileService.UpdateMoveProfile(AppSettings.CurrentMove.MoveId, _moveProfile), false);

            return ServiceSucceeded;
        }
        #endregion
    }
}
