/*
 * Runs the claim-flow page for copy-transmittal-files expenses, stored in _parameter.DraftState.
 * Refresh pulls them through GetSEEExpenses, gives each a date-of-service header and an empty
 * receipt error; Next, which requires IsValid after the base OnNext, and Back both write the list
 * with a step, save the draft, then navigate through _pageNodeManager.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.SEEExpenses
{
    public class CopyTransmittalViewModel : BaseExpenseViewModel<CompanyExpenseDetailsModel>
    {
        public CopyTransmittalViewModel()
        {
            // Starts valid until validation says otherwise.
            IsValid = true;

            ExpenseAdded += CopyTransmittalViewModel_ExpenseAdded;
        }

        /// <summary>
        /// New rows get the date-of-service header and a cleared receipt error message.
        /// </summary>
        private void CopyTransmittalViewModel_ExpenseAdded(object sender, CompanyExpenseDetailsModel e)
        {
            e.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
            e.ExpenseReceiptModel.ErrorMessage = string.Empty;
        }

        protected override async Task OnLoad()
        {
            // The title is assigned after the base load completes, so it overrides any title set
            // there.
            await base.OnLoad();
            Title = TextSource.GetText("TITLE_TRANSMITTAL_FILES");
        }

        protected override Task OnRefresh()
        {
            // A blocked refresh goes straight to the base task without reading the draft.
            if (_blockRefresh) return base.OnRefresh();

            var expenses = _parameter.DraftState.GetSEEExpenses(ExpenseType.ServiceExpense_CopyTransmittalFiles);

            RefreshExpenses(expenses);

            // A null or empty list skips the loop.
            if (expenses != null && expenses.Any())
            {
                foreach (var expense in expenses)
                {
                    expense.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
                    expense.ExpenseReceiptModel.ErrorMessage = string.Empty;
                    
                }
            }

            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // Stores the list without a step argument.
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ServiceExpense_CopyTransmittalFiles);
        }

        protected override async Task OnNext()
        {
            await base.OnNext();

            // IsValid is checked only after the base OnNext has run.
            if (!IsValid)
                return;

            try
            {
                IsBusy = true;

                // The draft gets the list and next step first, then it is saved, then the page
                // navigates.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ServiceExpense_CopyTransmittalFiles, _pageNodeManager.NextStep);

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

                // Back stores and saves with the previous step and has no IsValid check.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ServiceExpense_CopyTransmittalFiles, _pageNodeManager.PreviousStep);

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
