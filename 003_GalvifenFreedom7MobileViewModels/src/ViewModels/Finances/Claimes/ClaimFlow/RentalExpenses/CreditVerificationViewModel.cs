/*
 * Runs the claim-flow page for credit-verification expenses, loading them from the draft in
 * _parameter.DraftState and storing them back under the same expense type. A refresh first sets up
 * the upload folder for the current move, then shows the stored expenses. Moving forward requires
 * IsValid after the base OnNext, while moving back does not; both store the list with a target
 * step, save the draft, then navigate through _pageNodeManager. Each expense shows a
 * date-of-service header and no location field.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalExpenses
{
    public class CreditVerificationViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {

        public CreditVerificationViewModel()
        {
            // This page offers no way to add more expense rows.
            CanAddMoreExpenses = false;
            ExpenseAdded += CreditVerificationViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Handles ExpenseAdded by giving the new expense the header and hidden location that
        /// OnRefresh also applies to stored ones.
        /// </summary>
        private void CreditVerificationViewModel_ExpenseAdded(object sender, ExpenseDetailsModel e)
        {
            e.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
            e.ExpenseModel.ShowExpenseLocation = false;
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("TITLE_CREDIT_VERIFICATION");
            await base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // When refresh is blocked, the draft is not read again and only the base refresh runs.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            // The folder and category ids read below come from DraftState after this awaited
            // setup; with no current move, the move id is null.
            await _parameter.DraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);

            ShowDocumentsRepo = true;
            ShowReceiptsRepo = true;
            RedirectUploadToDocumentRepo = false;

            // Falls back to 0 when the draft has no folder id.
            UploadDocumentToFolderId = _parameter.DraftState.DocumentFolderId ?? 0;
            UploadDocumentAsFileCategoryId = _parameter.DraftState.DocumentFileCategoryId;


            var expenses = _parameter.DraftState.GetExpenses(ExpenseType.CreditVerification_CreditVerification);

            // Makes loaded expenses match new ones.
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
            // Saves the list into the draft with no step attached.
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.CreditVerification_CreditVerification, null, false);
        }

        protected override async Task OnNext()
        {
            await base.OnNext();

            // Stops here if the base OnNext left the page invalid.
            if (!IsValid)
                return;

            try
            {
                IsBusy = true;

                // The list and next step go into the draft before SaveDraft, so the save includes
                // them; navigation follows the save.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.CreditVerification_CreditVerification, _pageNodeManager.NextStep, false);
                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter);
            }
            finally
            {
                // Runs even if saving or navigation fails, so the busy state is always cleared.
                IsBusy = false;
            }
        }

        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;

                // Back does not check IsValid, so unfinished edits are still stored with the
                // previous step and saved.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.CreditVerification_CreditVerification, _pageNodeManager.PreviousStep, false);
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
