/*
 * Runs the claim-flow page for driving-record expenses, stored in the draft state passed along in
 * _parameter. When a refresh is not blocked, it loads the draft's DriversRecordOfUSA entries into
 * the page. New entries get date and location headers through the ExpenseAdded handler. Leaving
 * the page in either direction writes the list and the target step into the draft, saves it, and
 * only then navigates, so the saved draft names the step being moved to.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross.Navigation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.VehicleDocumentation
{
    public class DriversRecordUSAExpenseViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        public DriversRecordUSAExpenseViewModel()
        {
            ExpenseAdded += DriversRecordUSAExpenseViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Gives each added expense its date-of-service and location-of-service headers from the
        /// text source.
        /// </summary>
        private void DriversRecordUSAExpenseViewModel_ExpenseAdded(object sender, ExpenseDetailsModel e)
        {
            e.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
            e.ExpenseModel.LocationHeader = TextSource.GetText("CLAIMS_LOCATIONOFSERVICETITLE");
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("TITLE_DRIVING_RECORD");
            await base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // _blockRefresh stops the draft from overwriting the list already on screen. The base
            // refresh is still awaited on that path.
            if (_blockRefresh)
            {
                await base.OnRefresh();

                return;
            }

            var expenses = _parameter.DraftState.GetExpenses(ExpenseType.DriversRecordOfUSA);

            RefreshExpenses(expenses);

            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.DriversRecordOfUSA);
        }

        protected override async Task OnNext()
        {
            await base.OnNext();

            // Validity is read after the base OnNext completes. When it is false, nothing is
            // written, saved or navigated.
            if (!IsValid)
                return;

            try
            {

                IsBusy = true;

                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.DriversRecordOfUSA, nextStep: _pageNodeManager.NextStep);

                // The draft is saved before navigation, so the step recorded just above is stored
                // even if moving on then fails.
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
                // No validity check is made here, so going back stores whatever the list holds,
                // with PreviousStep as the resume point.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.DriversRecordOfUSA, nextStep: _pageNodeManager.PreviousStep);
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
