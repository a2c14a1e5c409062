/*
 * Runs the claim-flow page for vehicle safety certificate expenses, kept in the draft state that
 * _parameter carries. A refresh reads the SafetyCheckCert entries from the draft into the page
 * unless _blockRefresh is set. Each expense added through ExpenseAdded receives date and location
 * headers. Next checks validity and then stores the list with NextStep, while Back stores it with
 * PreviousStep and no check. In both cases the draft is saved before the page node manager
 * navigates.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross.Navigation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.VehicleDocumentation
{
    public class SafetyCertificateExpenseViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        public SafetyCertificateExpenseViewModel()
        {
            ExpenseAdded += SafetyCertificateExpenseViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Sets the date-of-service and location-of-service headers on every expense as it is
        /// added.
        /// </summary>
        private void SafetyCertificateExpenseViewModel_ExpenseAdded(object sender, ExpenseDetailsModel e)
        {
            e.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
            e.ExpenseModel.LocationHeader = TextSource.GetText("CLAIMS_LOCATIONOFSERVICETITLE");
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("VEHICLE_SAFETY_CERTIFICATE");
            await base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // With _blockRefresh set, the draft is not read and the list keeps its current
            // entries. Only the base refresh runs.
            if (_blockRefresh)
            {
                await base.OnRefresh();

                return;
            }

            var expenses = _parameter.DraftState.GetExpenses(ExpenseType.SafetyCheckCert);

            RefreshExpenses(expenses);

            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // Writes the list into the draft under SafetyCheckCert without recording a step.
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.SafetyCheckCert);
        }

        protected override async Task OnNext()
        {
            await base.OnNext();

            // The check runs after the base OnNext, so the page moves on only if it is valid at
            // that point.
            if (!IsValid)
                return;

            try
            {

                IsBusy = true;

                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.SafetyCheckCert, nextStep: _pageNodeManager.NextStep);

                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter);
            }
            finally
            {
                // Clears IsBusy whether the save and navigation succeed or throw.
                IsBusy = false;
            }
        }

        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.SafetyCheckCert, nextStep: _pageNodeManager.PreviousStep);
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
