/*
 * Runs the claim-flow page for PMV modification certificate expenses, taken from the draft state
 * inside _parameter. A refresh that is not blocked loads the PmvModificationCert entries from the
 * draft into the list. Expenses added later get date-of-service and location-of-service headers.
 * Next and Back each write the list back with the step to resume at, save the draft, and hand off
 * to the page node manager. Next does this only when the page is valid.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross.Navigation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.VehicleDocumentation
{
    public class PMVModificationsExpenseViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        public PMVModificationsExpenseViewModel()
        {
            ExpenseAdded += PMVModificationsExpenseViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Fills in both header texts for each new expense passed through ExpenseAdded.
        /// </summary>
        private void PMVModificationsExpenseViewModel_ExpenseAdded(object sender, ExpenseDetailsModel e)
        {
            e.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
            e.ExpenseModel.LocationHeader = TextSource.GetText("CLAIMS_LOCATIONOFSERVICETITLE");
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("TITLE_PMV_MODIFICATION");
            await base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // Blocking refresh keeps the on-screen list instead of reloading it from the draft.
            if (_blockRefresh)
            {
                await base.OnRefresh();

                return;
            }

            var expenses = _parameter.DraftState.GetExpenses(ExpenseType.PmvModificationCert);

            RefreshExpenses(expenses);

            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.PmvModificationCert);
        }

        protected override async Task OnNext()
        {
            await base.OnNext();

            // IsValid is examined after the base OnNext has run, and a false result leaves the
            // draft unchanged.
            if (!IsValid)
                return;

            try
            {

                IsBusy = true;

                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.PmvModificationCert, nextStep: _pageNodeManager.NextStep);

                // The draft is saved with NextStep before navigation starts, so the stored resume
                // point is in place even if Next fails.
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
                // Back writes the list without validating it and records PreviousStep. IsBusy is
                // reset in the finally block even if this throws.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.PmvModificationCert, nextStep: _pageNodeManager.PreviousStep);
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
