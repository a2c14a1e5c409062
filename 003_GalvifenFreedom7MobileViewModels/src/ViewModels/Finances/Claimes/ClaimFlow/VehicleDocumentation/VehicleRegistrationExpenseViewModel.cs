/*
 * Runs the claim-flow page for vehicle registration expenses, held in the draft state passed in
 * _parameter. On an unblocked refresh, the VehicleRegistration entries are loaded from the draft
 * into the list. Newly added expenses get date-of-service and location-of-service headers. Leaving
 * the page writes the list with the target step into the draft and saves it before navigating.
 * Moving forward also requires the page to be valid.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross.Navigation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.VehicleDocumentation
{
    public class VehicleRegistrationExpenseViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        public VehicleRegistrationExpenseViewModel()
        {
            ExpenseAdded += VehicleRegistrationExpenseViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Handles every ExpenseAdded raise by giving the new expense both header texts.
        /// </summary>
        private void VehicleRegistrationExpenseViewModel_ExpenseAdded(object sender, ExpenseDetailsModel e)
        {
            e.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
            e.ExpenseModel.LocationHeader = TextSource.GetText("CLAIMS_LOCATIONOFSERVICETITLE");
        }

        protected override async Task OnLoad()
        {
            // Assigned before base.OnLoad, so the title is set while the base load runs.
            Title = TextSource.GetText("TITLE_VEHICLE_REGISTRATION");
            await base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // _blockRefresh skips reloading from the draft, which keeps the current list as it is,
            // and then defers to the base refresh.
            if (_blockRefresh)
            {
                await base.OnRefresh();

                return;
            }

            var expenses = _parameter.DraftState.GetExpenses(ExpenseType.VehicleRegistration);

            RefreshExpenses(expenses);

            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.VehicleRegistration);
        }

        protected override async Task OnNext()
        {
            await base.OnNext();

            // Read after the base OnNext has finished. If it is false, the draft is not written
            // and no navigation happens.
            if (!IsValid)
                return;

            try
            {

                IsBusy = true;

                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.VehicleRegistration, nextStep: _pageNodeManager.NextStep);

                await SaveDraft();

                // Navigation happens only after the draft has been saved with NextStep.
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
                // Back does not validate, so the list is stored as it is, with PreviousStep,
                // before the draft is saved and the manager goes back.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.VehicleRegistration, nextStep: _pageNodeManager.PreviousStep);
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
