/*
 * Runs the claim-flow page for driver's licence expenses, kept in the draft state that _parameter
 * carries between steps. A refresh copies that expense type from the draft into the page list.
 * Every newly added expense is labelled with date-of-service and location-of-service headers. Next
 * validates and then stores the list with the following step, while Back stores it with the
 * preceding step. Both save the draft before the page node manager moves on.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross.Navigation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.VehicleDocumentation
{
    public class DriverLicenseExpenseViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        public DriverLicenseExpenseViewModel()
        {
            ExpenseAdded += DriverLicenseExpenseViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Subscribed in the constructor, so each expense added through ExpenseAdded gets both
        /// header texts.
        /// </summary>
        private void DriverLicenseExpenseViewModel_ExpenseAdded(object sender, ExpenseDetailsModel e)
        {
            e.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
            e.ExpenseModel.LocationHeader = TextSource.GetText("CLAIMS_LOCATIONOFSERVICETITLE");
        }

        protected override async Task OnLoad()
        {
            // The title is assigned before the base load runs, so it is already in place during
            // loading.
            Title = TextSource.GetText("TITLE_DRIVER_LICENSE");
            await base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // With _blockRefresh set, the draft is skipped and only the base refresh runs, which
            // leaves the current list untouched.
            if (_blockRefresh)
            {
                await base.OnRefresh();

                return;
            }

            var expenses = _parameter.DraftState.GetExpenses(ExpenseType.DriversLicense);

            RefreshExpenses(expenses);

            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // Writes the list back without a step, unlike OnNext and OnBack, which also record
            // where to resume.
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.DriversLicense);
        }

        protected override async Task OnNext()
        {
            await base.OnNext();

            if (!IsValid)
                return;

            try
            {

                // IsBusy is set only after validation passes, and the finally block resets it
                // whether or not saving or navigation fails.
                IsBusy = true;

                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.DriversLicense, nextStep: _pageNodeManager.NextStep);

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
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.DriversLicense, nextStep: _pageNodeManager.PreviousStep);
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
