/*
 * Drives the claim step for mortgage early repayment penalty expenses, where each row also carries
 * a destination intention chosen from a fixed list. The constructor builds that list once. The
 * ExpenseAdded handler gives it to each new row, and OnRefresh gives it to each row read from the
 * draft, together with labels and the receipt hint. OnRefresh also fetches the move profile and
 * preselects the intention recorded there on the rows already shown. OnNext and OnBack write the
 * rows back to the home-expenses draft state with the adjacent step, save the draft and navigate,
 * validating only on the way forward.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing
{
    public class HSMortgageEarlyRepaymentPenaltyViewModel : BaseExpenseViewModel<HPDateAmountAndDestinationListExpenseDetailsModel>
    {
        /// <summary>
        /// Shared by every row of this page through ReplaceDestinationList, so all rows offer the
        /// same choices.
        /// </summary>
        private List<DictionaryItemStringModel> IntentionAtDestinationList;

        public virtual string AmountTitle => TextSource.GetText("CLAIMS_AMOUNTTAXTITLE");
        public override string StartDateTitle => TextSource.GetText("CLAIMS_DATEOFSERVICE");
        public virtual string DestinationTitle => TextSource.GetText("INTENTION_DESTINATION");

        /// <summary>
        /// Resolved from the container again on each access.
        /// </summary>
        protected IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();

        private ExpenseType _expenseType = ExpenseType.HS_MORTGAGE_EARLY_REPAYMENT_PENALTY;

        public HomeExpensesDraftState HomeExpensesDraftState => _parameter?.DraftState as HomeExpensesDraftState;

        public HSMortgageEarlyRepaymentPenaltyViewModel()
        {
            // Seven choices in a fixed order; the first argument of each entry is the id that
            // OnRefresh compares with the profile's IntentionId.
            IntentionAtDestinationList = new List<DictionaryItemStringModel>()
            {
                new DictionaryItemStringModel("PURRES", TextSource.GetText("PRADESTINTENTIONDICT_PURCHASERES")),//Purchase Residence
                new DictionaryItemStringModel("DESRES", TextSource.GetText("PRADESTINTENTIONDICT_DESIGNATEDRES")),//Designated Residence
                new DictionaryItemStringModel("MQGHOU", TextSource.GetText("MQ_GOVT_HOUSING")),//MQ Govt Housing
                new DictionaryItemStringModel("RETRES", TextSource.GetText("RETURN_TO_OWNED_RESIDENCE")),//"Return to Owned Residence"
                new DictionaryItemStringModel("RENT", TextSource.GetText("TEXT_RENT")),//Rent
                new DictionaryItemStringModel("APLSQ", TextSource.GetText("APPLY_FOR_SQ")),//Applying for Subsidized Quarters
                new DictionaryItemStringModel("UNDECI", TextSource.GetText("TEXT_UNDECIDED"))//Undecided
            };
            ExpenseAdded += new System.EventHandler<HPDateAmountAndDestinationListExpenseDetailsModel>(ViewModel_ExpenseAdded);
        }

        /// <summary>
        /// Gives a newly added row its amount and location labels, the shared destination list and
        /// title, and the receipt hint; OnRefresh repeats these steps for draft rows, so both
        /// places must change together.
        /// </summary>
        private void ViewModel_ExpenseAdded(object sender, HPDateAmountAndDestinationListExpenseDetailsModel item)
        {
            var expenseModel = item.HPDateAmountAndDestinationListExpenseModel;

            expenseModel.ValidAmount.Label = AmountTitle;
            expenseModel.ValidLocation.Label = LocationTitle;

            expenseModel.ReplaceDestinationList(IntentionAtDestinationList);
            expenseModel.DestinationTitle = DestinationTitle;

            item.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("HS_MORTGAGE_EARLY_REPAYMENT_PENALTY_RECEIPTS");
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("MORTGAGE_FINANCING_EARLY_REPAYMENT_PENALTY_TITLE");
            Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");
            await base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // A blocked refresh skips folder setup, the profile fetch and the reload from the
            // draft, and runs only the base refresh.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            // Awaited before the folder and category ids are read below; a null folder id then
            // becomes 0.
            await HomeExpensesDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);

            ShowDocumentsRepo = true;
            ShowReceiptsRepo = true;
            RedirectUploadToDocumentRepo = false;

            UploadDocumentToFolderId = HomeExpensesDraftState.DocumentFolderId.GetValueOrDefault();
            UploadDocumentAsFileCategoryId = HomeExpensesDraftState.DocumentFileCategoryId;

            // Fetched on every refresh; destinationInfo stays null when the profile or its details
            // are absent, which skips the preselection below.
            Services.DTO.MoveProfile.MoveProfile moveProfile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);
            var destinationInfo = moveProfile?.MoveDetails?.DestinationPropertyInfo;

            var expenses = HomeExpensesDraftState?.GetHPDateAmountAndDestinationListExpense(_expenseType);

            // Acts on rows already in Expenses, before RefreshExpenses receives the draft's rows;
            // with IntentionId "RENT" the entry whose Id is "RENT" becomes Selected.
            foreach (var item in this.Expenses)
            {
                if (destinationInfo != null)
                {
                    // FirstOrDefault yields null when no entry matches, so an unknown intention id
                    // clears the selection.
                    item.HPDateAmountAndDestinationListExpenseModel.DestinationList.Selected = item.HPDateAmountAndDestinationListExpenseModel.DestinationList.FirstOrDefault(d => d.Id == destinationInfo.IntentionId);
                    
                    // On these rows the receipt hint is set only when destination info exists.
                    item.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("HS_MORTGAGE_EARLY_REPAYMENT_PENALTY_RECEIPTS");
                }
            }

            // Draft rows get the same setup as new rows so they show the shared list, title and
            // labels after a reload.
            foreach (var item in expenses)
            {
                var expenseModel = item.HPDateAmountAndDestinationListExpenseModel;

                expenseModel.ValidAmount.Label = AmountTitle;
                expenseModel.ValidLocation.Label = LocationTitle;

                expenseModel.ReplaceDestinationList(IntentionAtDestinationList);
                expenseModel.DestinationTitle = DestinationTitle;

                item.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("HS_MORTGAGE_EARLY_REPAYMENT_PENALTY_RECEIPTS");
            }

            RefreshExpenses(expenses);
            await base.OnRefresh();
        }

        /// <summary>
        /// Copies the rows into the draft state without saving or navigating.
        /// </summary>
        protected override async Task UpdateDraft()
        {
            HomeExpensesDraftState?.UpdateHPDateAmountAndDestinationListExpenses(Expenses, _expenseType);
        }

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;
                await base.OnNext();
                // When validation fails the draft is left unchanged and no navigation happens; the
                // finally block still clears IsBusy.
                if (!IsValid)
                {
                    return;
                }
                // The draft gets the next step and is saved before navigation, so the stored draft
                // is current when the next page loads.
                HomeExpensesDraftState?.UpdateHPDateAmountAndDestinationListExpenses(Expenses, _expenseType, _pageNodeManager.NextStep);
                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter);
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
                // No validity check on the way back, so rows are saved as entered.
                HomeExpensesDraftState?.UpdateHPDateAmountAndDestinationListExpenses(Expenses, _expenseType, _pageNodeManager.PreviousStep);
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
