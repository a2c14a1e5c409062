/*
 * Runs the claim-flow page for CV or resume preparation expenses, kept in the draft under
 * _parameter.DraftState. OnRefresh reads them through GetSEEExpenses and then sets a
 * date-of-service header and clears receipt errors; OnNext and OnBack store the list with a step,
 * save the draft and navigate. Unlike the rental pages, refresh does not prepare an upload folder.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.SEEExpenses
{
    public class CVPrepViewModel : BaseExpenseViewModel<CompanyExpenseDetailsModel>
    {
        public CVPrepViewModel()
        {
            // The page starts out valid, before any validation has run.
            IsValid = true;

            ExpenseAdded += CVPrepViewModel_ExpenseAdded;
        }

        /// <summary>
        /// New expenses start with no receipt error message.
        /// </summary>
        private void CVPrepViewModel_ExpenseAdded(object sender, CompanyExpenseDetailsModel e)
        {
            e.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
            e.ExpenseReceiptModel.ErrorMessage = string.Empty;
        }

        protected override async Task OnLoad()
        {
            // The title is set after base.OnLoad finishes, so this value is the one that stays.
            await base.OnLoad();
            Title = TextSource.GetText("TITLE_CV_RESUME");
        }

        protected override Task OnRefresh()
        {
            // If refresh is blocked, the base task is returned at once and the draft is not read.
            if (_blockRefresh) return base.OnRefresh();

            var expenses = _parameter.DraftState.GetSEEExpenses(ExpenseType.ServiceExpense_CVResumePrep);

            RefreshExpenses(expenses);
            // When the list is null or empty, the loop is skipped.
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
            // Called with only the list and type, with no step.
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ServiceExpense_CVResumePrep);
        }

        protected override async Task OnNext()
        {
            await base.OnNext();

            // The page moves on only if the base OnNext leaves IsValid true.
            if (!IsValid)
                return;

            try
            {
                IsBusy = true;

                // Stored with the next step before the draft is saved and the page navigates.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ServiceExpense_CVResumePrep, _pageNodeManager.NextStep);

                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter);
            }
            finally
            {
                // Cleared in finally, so the page is not left busy if something throws.
                IsBusy = false;
            }
        }

        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;

                // Back has no validity check.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ServiceExpense_CVResumePrep, _pageNodeManager.PreviousStep);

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
