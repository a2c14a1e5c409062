/*
 * Binds the draft's RentalCarOnSite expenses to an editable list for one step of the claim flow.
 * Unlike its sibling steps, it takes its title from the travel draft state. The list is read from
 * the draft on refresh unless refresh is blocked. Leaving the page in either direction writes the
 * list back with the step being moved to, saves the draft and then navigates.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using MvvmCross.Commands;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalCar
{
    public class RentalCarOnSiteExpenseViewModel : BaseExpenseViewModel<RentalCarExpenseModel>
    {
        public RentalCarOnSiteExpenseViewModel() : base() { }

        protected override async Task OnLoad()
        {
            // A null TravelDraftState leaves Title null, because of the null-conditional access.
            this.Title = TravelDraftState?.RentalCarOnSiteTitle;
            await base.OnLoad();
        }

        protected override Task OnRefresh()
        {
            if (_blockRefresh)
                return base.OnRefresh();

            var updatedList = _parameter?.DraftState?.GetRentalCarExpenses(ExpenseType.RentalCarOnSite);
            RefreshExpenses(updatedList);

            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // _parameter and DraftState are dereferenced directly here, so both must be set before
            // this runs.
            _parameter.DraftState.UpdateRenatalCarExpenses(this.Expenses, ExpenseType.RentalCarOnSite);
        }

        protected override async Task OnNext()
        {            
            await base.OnNext();
            if (!IsValid) return;
            try
            {
                IsBusy = true;
                // NextStep is stored with the expenses before SaveDraft, so the saved draft
                // carries the step being entered.
                _parameter.DraftState.UpdateRenatalCarExpenses(this.Expenses, ExpenseType.RentalCarOnSite, _pageNodeManager.NextStep);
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
                // Going back skips the IsValid check: the current list is stored with PreviousStep
                // and saved whatever its validity.
                _parameter.DraftState.UpdateRenatalCarExpenses(this.Expenses, ExpenseType.RentalCarOnSite, _pageNodeManager.PreviousStep);
                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally {
                IsBusy = false;
            }
        }        

    }
}
