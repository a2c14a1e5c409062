/*
 * Edits the draft's RentalCarDest expenses on one claim-flow page, titled from a text resource. On
 * refresh the page replaces its list with the draft's copy of that type, unless _blockRefresh is
 * set. UpdateDraft pushes the list back into the draft. Next, after passing validation, and Back
 * each store the list with the target step, save the draft and then hand the page to the page node
 * manager.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using MvvmCross.Commands;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalCar
{
    public class RentalCarToDestExpenseViewModel : BaseExpenseViewModel<RentalCarExpenseModel>
    {
        public RentalCarToDestExpenseViewModel() : base() { }        

        protected override async Task OnLoad()
        {
            this.Title = TextSource.GetText("RENTAL_CAR_DEST");
            await base.OnLoad();
        }

        protected override Task OnRefresh()
        {
            if (_blockRefresh)
                return base.OnRefresh();

            // Only RentalCarDest entries are requested, so the other rental-car types in the draft
            // stay untouched by this page.
            var updatedList = _parameter?.DraftState?.GetRentalCarExpenses(ExpenseType.RentalCarDest);
            RefreshExpenses(updatedList);

            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            _parameter?.DraftState?.UpdateRenatalCarExpenses(this.Expenses, ExpenseType.RentalCarDest);
        }

        protected override async Task OnNext()
        {            
            await base.OnNext();
            // Stops before any draft write when the base step leaves IsValid false.
            if (!IsValid) return;
            try
            {
                IsBusy = true;
                // The next step travels with the expenses so that SaveDraft persists where the
                // flow is heading.
                _parameter?.DraftState?.UpdateRenatalCarExpenses(this.Expenses, ExpenseType.RentalCarDest, _pageNodeManager.NextStep);                
                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, true);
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
                // This path dereferences _parameter and DraftState directly, so both must exist
                // when Back is pressed.
                _parameter.DraftState.UpdateRenatalCarExpenses(this.Expenses, ExpenseType.RentalCarDest, _pageNodeManager.PreviousStep);
                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                // Reset in finally so a failed save or navigation still clears IsBusy.
                IsBusy = false;
            }
        }

    }
}
