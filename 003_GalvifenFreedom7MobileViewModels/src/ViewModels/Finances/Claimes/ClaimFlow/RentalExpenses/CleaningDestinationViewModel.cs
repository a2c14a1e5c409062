/*
 * Runs the claim-flow page for rental-car cleaning-at-destination expenses, using the draft held
 * in _parameter.DraftState for both reading and writing. OnRefresh prepares the upload folder for
 * the current move, then loads this type's expenses. OnNext and OnBack store the edited list with
 * the next or previous step, save the draft, and only then navigate through _pageNodeManager. Both
 * new and stored expenses show a date-of-service header and no location field.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalExpenses
{
    public class CleaningDestinationViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        public CleaningDestinationViewModel()
        {
            ExpenseAdded += CleaningDestinationViewModel_ExpenseAdded;
            // Adding further expense rows stays switched off for this page.
            CanAddMoreExpenses = false;
        }

        /// <summary>
        /// Gives each expense raised through ExpenseAdded the same header and hidden location that
        /// OnRefresh applies to expenses read from the draft.
        /// </summary>
        private void CleaningDestinationViewModel_ExpenseAdded(object sender, ExpenseDetailsModel e)
        {
            e.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
            e.ExpenseModel.ShowExpenseLocation = false;
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("OTHER_SERVICES_CLEANING_AT_DESTINATION_TITLE");
            await base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // While refresh is blocked, the draft is not reread and the current list is kept; only
            // the base refresh runs.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            // Awaited before the folder and category ids below are read, because those are taken
            // from DraftState after this setup; with no current move, null is passed as the move
            // id.
            await _parameter.DraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);

            ShowDocumentsRepo = true;
            ShowReceiptsRepo = true;
            RedirectUploadToDocumentRepo = false;

            // A missing folder id becomes 0.
            UploadDocumentToFolderId = _parameter.DraftState.DocumentFolderId ?? 0;
            UploadDocumentAsFileCategoryId = _parameter.DraftState.DocumentFileCategoryId;


            var expenses = _parameter.DraftState.GetExpenses(ExpenseType.RentalCar_CleaningAtDestination);

            // Makes stored expenses look like newly added ones.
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
            // Writes the list back with no step (null).
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.RentalCar_CleaningAtDestination, null, false);
        }

        protected override async Task OnNext()
        {
            // IsValid is read only after the base OnNext has run, so what the base does there
            // decides whether the page moves on.
            await base.OnNext();
            
            if (!IsValid)
                return;

            try
            {
                IsBusy = true;

                // The list is stored with the next step before SaveDraft, so the saved draft holds
                // both the edits and the step.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.RentalCar_CleaningAtDestination, _pageNodeManager.NextStep, false);
                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter);
            }
            finally
            {
                // Reset in finally, so the page is not left busy if saving or navigation throws.
                IsBusy = false;
            }
        }

        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;

                // Going back has no IsValid check, so the edits are stored with the previous step
                // and saved even when they are invalid.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.RentalCar_CleaningAtDestination, _pageNodeManager.PreviousStep, false);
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
