/*
 * Runs the claim-flow page for registration with a professional association, using expenses of
 * that type from _parameter.DraftState. On refresh it loads them through GetSEEExpenses, then
 * gives them a date-of-service header and clears receipt errors. Next, only when valid, and Back
 * store the list with a step, save the draft, then navigate.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.SEEExpenses
{
    public class RegistrationNPAViewModel : BaseExpenseViewModel<CompanyExpenseDetailsModel>
    {
        public RegistrationNPAViewModel()
        {
            // IsValid starts true, so the page counts as valid before anything checks it.
            IsValid = true;

            ExpenseAdded += RegistrationNPAViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Every new expense gets the date-of-service header and an empty receipt error.
        /// </summary>
        private void RegistrationNPAViewModel_ExpenseAdded(object sender, CompanyExpenseDetailsModel e)
        {
            e.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
            e.ExpenseReceiptModel.ErrorMessage = string.Empty;
        }

        protected override async Task OnLoad()
        {
            // Because the title is set after base.OnLoad, any title set there is replaced.
            await base.OnLoad();
            Title = TextSource.GetText("REGISTRATION_WITH_NEW_PROFESSIONAL_ASSOCIATE");
        }

        protected override Task OnRefresh()
        {
            // When blocked, only the base refresh task runs and the draft is not read.
            if (_blockRefresh) return base.OnRefresh();

            var expenses = _parameter.DraftState.GetSEEExpenses(ExpenseType.ServiceExpense_RegistrationOfProfessionalAssociation);

            RefreshExpenses(expenses);

            // The loop is skipped for a null or empty list.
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
            // Writes the list back without a step.
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ServiceExpense_RegistrationOfProfessionalAssociation);
        }

        protected override async Task OnNext()
        {
            await base.OnNext();

            // If the base OnNext left the page invalid, the page neither saves nor navigates.
            if (!IsValid)
                return;

            try
            {
                IsBusy = true;

                // Updating before SaveDraft puts the edits and the next step into the saved draft.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ServiceExpense_RegistrationOfProfessionalAssociation, _pageNodeManager.NextStep);

                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter);
            }
            finally
            {
                // Reset in finally so a throw cannot leave the page busy.
                IsBusy = false;
            }
        }

        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;

                // With no validity check here, edits are stored with the previous step and saved
                // in any state.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ServiceExpense_RegistrationOfProfessionalAssociation, _pageNodeManager.PreviousStep);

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
