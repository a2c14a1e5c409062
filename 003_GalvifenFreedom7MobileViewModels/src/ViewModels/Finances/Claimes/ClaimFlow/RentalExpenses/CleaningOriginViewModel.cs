/*
 * Runs the claim-flow page for rental-car cleaning-at-origin expenses, reading them from
 * _parameter.DraftState and writing them back under the same expense type. On refresh it sets up
 * the document upload folder for the current move and loads the stored expenses. Next and Back
 * each store the list with a target step, save the draft and then navigate through
 * _pageNodeManager. Every expense row gets a date-of-service header and a hidden location field.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalExpenses
{
    public class CleaningOriginViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        public CleaningOriginViewModel()
        {
            // No further expense rows can be added on this page.
            CanAddMoreExpenses = false;

            ExpenseAdded += CleaningOriginViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Gives newly added expenses the same header and hidden location as those loaded in
        /// OnRefresh.
        /// </summary>
        private void CleaningOriginViewModel_ExpenseAdded(object sender, ExpenseDetailsModel e)
        {
            e.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
            e.ExpenseModel.ShowExpenseLocation = false;
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("OTHER_SERVICES_CLEANING_AT_ORIGIN_TITLE");
            await base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // A blocked refresh leaves the shown list untouched and skips the draft.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            // Must finish before DocumentFolderId and DocumentFileCategoryId are read below; a
            // missing current move passes a null id.
            await _parameter.DraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);

            ShowDocumentsRepo = true;
            ShowReceiptsRepo = true;
            RedirectUploadToDocumentRepo = false;

            // A null folder id becomes 0.
            UploadDocumentToFolderId = _parameter.DraftState.DocumentFolderId ?? 0;
            UploadDocumentAsFileCategoryId = _parameter.DraftState.DocumentFileCategoryId;


            var expenses = _parameter.DraftState.GetExpenses(ExpenseType.RentalCar_CleaningAtOrigin);

            // Loaded expenses get the same header and hidden location as new ones.
            foreach (var expense in expenses)
            {
                expense.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
                expense.ExpenseModel.ShowExpenseLocation = false;
            }

            RefreshExpenses(expenses);

            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // Stores the list without a step.
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.RentalCar_CleaningAtOrigin, null, false);
        }

        protected override async Task OnNext()
        {
            // The page moves on only if IsValid is still true after the base OnNext.
            await base.OnNext();

            if (!IsValid)
                return;

            try
            {
                IsBusy = true;

                // Updating the draft before SaveDraft means the saved copy carries these edits and
                // the next step; navigation comes last, after the save.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.RentalCar_CleaningAtOrigin, _pageNodeManager.NextStep, false);
                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter);
            }
            finally
            {
                // Cleared even when saving or navigation throws.
                IsBusy = false;
            }
        }

        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;

                // No validity check here: edits are kept and saved with the previous step whatever
                // their state.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.RentalCar_CleaningAtOrigin, _pageNodeManager.PreviousStep, false);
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
