/*
 * Runs one page of a claim flow for the cleaning-at-destination expense type, backed by the
 * HPDraftState that travels in _parameter. OnRefresh prepares the upload folder for the current
 * move, then loads this type's date-and-amount entries from the draft into the base expense list.
 * OnNext and OnBack write the list back with the target step, save the draft, and only then
 * navigate. The page is limited to a single entry.
 */
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using System;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherServices
{
    public class HPCleaningatDestinationViewModel : BaseExpenseViewModel<HPDateAndAmountExpenseDetailsModel>
    {
        public override string StartDateTitle => TextSource.GetText("CLAIMS_DATEOFSERVICE");
        public virtual string AmountTitle => TextSource.GetText("CLAIMS_AMOUNTTAXTITLE");
        /// <summary>
        /// Null when there is no parameter or its draft state is some other type; the
        /// null-conditional calls below then do nothing.
        /// </summary>
        public HPDraftState HPDraftState => _parameter?.DraftState as HPDraftState;
        /// <summary>
        /// Selects which slice of the draft this page reads and writes; every draft call in the
        /// class passes it.
        /// </summary>
        ExpenseType _expenseType = ExpenseType.CleaningServiceAtDestination;

        public HPCleaningatDestinationViewModel() : base()
        {
            // Turns off adding further entries in the base list, so the page holds one entry of
            // this type.
            CanAddMoreExpenses = false;
            ExpenseAdded += ViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Runs for each entry the base list reports as added and gives its amount field the
        /// AmountTitle caption.
        /// </summary>
        private void ViewModel_ExpenseAdded(object sender, HPDateAndAmountExpenseDetailsModel item)
        {
            item.ExpenseModel.ValidAmount.Label = AmountTitle;
        }

        protected async override Task OnLoad()
        {
            // Title and instruction are set before base.OnLoad so they are already in place while
            // the base load runs.
            Title = TextSource.GetText("OTHER_SERVICES_CLEANING_AT_DESTINATION_TITLE");
            Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");

            await base.OnLoad();
        }

        protected async override Task OnRefresh()
        {
            // With refresh blocked, only the base refresh runs; the draft is not reread and the
            // upload folder is not set up again.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            // Awaited first because the folder and file-category ids read just below come from the
            // draft state after this setup.
            await HPDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);

            ShowDocumentsRepo = true;
            ShowReceiptsRepo = true;
            RedirectUploadToDocumentRepo = false;

            // A missing folder id becomes 0; for example null gives 0 and 42 gives 42.
            UploadDocumentToFolderId = HPDraftState.DocumentFolderId != null ? HPDraftState.DocumentFolderId.Value : 0;
            UploadDocumentAsFileCategoryId = HPDraftState.DocumentFileCategoryId;

            var expenses = HPDraftState?.GetHPDateAndAmountExpenses(_expenseType);

            RefreshExpenses(expenses);

            await base.OnRefresh();
        }

        protected async override Task UpdateDraft()
        {
            HPDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, _expenseType);
        }

        protected async override Task OnNext()
        {
            try
            {
                IsBusy = true;

                // Runs inside the try so IsBusy is already set; when IsValid is false afterwards
                // nothing is written or saved and the page stays, while finally still clears
                // IsBusy.
                await base.OnNext();

                if (!IsValid) return;

                // Expenses and the next step go into the draft state before SaveDraft so the save
                // includes them, and the save finishes before navigation.
                HPDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, _expenseType, _pageNodeManager.NextStep);

                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter);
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

                // Back writes and saves without any validity check, so partly filled entries are
                // kept when leaving the page.
                HPDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, _expenseType, _pageNodeManager.PreviousStep);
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
