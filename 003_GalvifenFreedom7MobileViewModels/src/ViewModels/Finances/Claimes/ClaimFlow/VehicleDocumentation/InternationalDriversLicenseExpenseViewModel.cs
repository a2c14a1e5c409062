/*
 * Runs the claim-flow page for international driving licence expenses, read from and written to
 * the draft state held in _parameter. Refresh pulls the InternationalDriversLicense entries from
 * the draft unless _blockRefresh is set. Each added expense is given date and location header
 * texts. On Next the page must be valid before the list and NextStep go into the draft. On Back
 * the list and PreviousStep are stored without that check, and the draft is saved before the page
 * node manager navigates.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross.Navigation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.VehicleDocumentation
{
    public class InternationalDriversLicenseExpenseViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        public InternationalDriversLicenseExpenseViewModel()
        {
            ExpenseAdded += InternationalDriversLicenseExpenseViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Runs for every expense raised through ExpenseAdded and sets its date-of-service and
        /// location-of-service headers.
        /// </summary>
        private void InternationalDriversLicenseExpenseViewModel_ExpenseAdded(object sender, ExpenseDetailsModel e)
        {
            e.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
            e.ExpenseModel.LocationHeader = TextSource.GetText("CLAIMS_LOCATIONOFSERVICETITLE");
        }

        protected override async Task OnLoad()
        {
            // The title is set first, so it is present while the base load runs.
            Title = TextSource.GetText("TITLE_INTERNATIONAL_DRIVING_LICENSE");
            await base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // When refresh is blocked, the list is not reloaded from the draft, though the base
            // refresh still executes.
            if (_blockRefresh)
            {
                await base.OnRefresh();

                return;
            }

            var expenses = _parameter.DraftState.GetExpenses(ExpenseType.InternationalDriversLicense);

            RefreshExpenses(expenses);

            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // Stores the list under InternationalDriversLicense with no step attached.
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.InternationalDriversLicense);
        }

        protected override async Task OnNext()
        {
            await base.OnNext();

            if (!IsValid)
                return;

            try
            {

                // Busy is raised only once the page is valid. The finally block lowers it again
                // even if saving or navigation throws.
                IsBusy = true;

                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.InternationalDriversLicense, nextStep: _pageNodeManager.NextStep);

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
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.InternationalDriversLicense, nextStep: _pageNodeManager.PreviousStep);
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
