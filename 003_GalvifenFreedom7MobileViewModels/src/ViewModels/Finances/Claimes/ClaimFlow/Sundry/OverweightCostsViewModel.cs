/*
 * Runs the overweight cost reimbursement screen of the sundry claim flow. Refresh copies expenses
 * of that type from the parameter's draft state into the list, unless refresh is blocked. The list
 * is written back under the same type on update, next and back, with the target step added on next
 * and back. Each added expense gets a date-of-service header. Next continues to save and navigate
 * only when the state is valid; back always saves first.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using MvvmCross.Localization;
using MvvmCross.Navigation;
using Plugin.Fingerprint.Abstractions;
using System;
using System.ComponentModel.Design;
using System.Threading.Tasks;

using Galvifen.Freedom7.Web.Finance1Models;



namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Sundry
{
    public class OverweightCostsViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        public OverweightCostsViewModel()
        {
            ExpenseAdded += OverweightCostsViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Sets the date-of-service header on each expense when it enters the list.
        /// </summary>
        void OverweightCostsViewModel_ExpenseAdded(object? sender, ExpenseDetailsModel e)
        {
            e.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("OVERWEIGHT_COST");
           

            await base.OnLoad();
        }

        protected override Task OnRefresh()
        {
            // When blocked, the reload from the draft is skipped so current edits are not
            // replaced.
            if (this._blockRefresh) return base.OnRefresh();
            var expenses = _parameter.DraftState.GetExpenses(ExpenseType.OverweightCostReimbursement);
            RefreshExpenses(expenses);
            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {

            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.OverweightCostReimbursement);
        }

        protected override async Task OnNext()
        {
           
            // The base next step runs before IsBusy is set; an invalid state returns here, leaving
            // the draft unsaved and the page in place.
            await base.OnNext();

            //Make sure that the state is legit. Do no go any further if not
            if (!IsValid) return;

            try
            {
                IsBusy = true;
                // The list and the step being moved to are written together, then saved before
                // Next is awaited.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.OverweightCostReimbursement, _pageNodeManager.NextStep);
                await this.SaveDraft();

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
                // Back does not validate: the list is stored with the previous step and saved so
                // nothing entered is lost.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.OverweightCostReimbursement, _pageNodeManager.PreviousStep);
                await this.SaveDraft();

                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }

        }
    }
}
