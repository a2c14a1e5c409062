/*
 * Lets the user view and edit the draft claim's rental-car expenses of type RentalCarMundial,
 * under a title looked up from a text resource. Refresh copies that expense list from the shared
 * draft state into Expenses. UpdateDraft and both navigation handlers copy Expenses back into the
 * draft. Forward and back moves also record the target step, save the draft and only then ask the
 * page node manager to change page.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using MvvmCross.Commands;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalCar
{
    public class RentalCarComCarrierViewModel : BaseExpenseViewModel<RentalCarExpenseModel>
    {
        public RentalCarComCarrierViewModel() : base() { }

        protected override async Task OnLoad()
        {
            this.Title = TextSource.GetText("RENTAL_CAR_CARRIER");
            await base.OnLoad();
        }

        protected override Task OnRefresh()
        {
            // When _blockRefresh is set, the list is not reloaded from the draft and only the base
            // refresh runs.
            if (_blockRefresh)
                return base.OnRefresh();

            // A missing parameter or draft yields null here, and that null is what RefreshExpenses
            // receives.
            var updatedList = _parameter?.DraftState?.GetRentalCarExpenses(ExpenseType.RentalCarMundial);
            RefreshExpenses(updatedList);

            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            _parameter?.DraftState?.UpdateRenatalCarExpenses(this.Expenses, ExpenseType.RentalCarMundial);
        }

        protected override async Task OnNext()
        {            
            await base.OnNext();
            // IsValid is read after the base step has run, so an invalid page neither saves nor
            // navigates.
            if (!IsValid) return;
            try
            {
                IsBusy = true;
                _parameter?.DraftState?.UpdateRenatalCarExpenses(this.Expenses, ExpenseType.RentalCarMundial, _pageNodeManager.NextStep);
                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                // Cleared in finally so the busy state ends even if saving or navigation throws.
                IsBusy = false;
            }
        }

        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
                _parameter.DraftState.UpdateRenatalCarExpenses(this.Expenses, ExpenseType.RentalCarMundial, _pageNodeManager.PreviousStep);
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
