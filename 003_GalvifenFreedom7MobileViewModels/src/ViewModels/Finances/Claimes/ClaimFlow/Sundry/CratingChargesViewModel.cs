/*
 * Serves the crating charges expense screen of the sundry claim flow. It reads crating-charge
 * expenses from the navigation parameter's draft state into the list on refresh and writes them
 * back under that type on update, next and back. Each added expense gets a date-of-service header.
 * Moving next needs a valid state before anything is saved; moving back saves first with no check.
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
    public class CratingChargesViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        public CratingChargesViewModel()
        {
            ExpenseAdded += CratingChargesViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Applied to each expense as it is added, so all entries carry the date-of-service header.
        /// </summary>
        void CratingChargesViewModel_ExpenseAdded(object? sender, ExpenseDetailsModel e)
        {
            e.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("TITLE_CRATING_CHARGES");
           

            await base.OnLoad();
        }

        protected override Task OnRefresh()
        {
            // A blocked refresh skips reading the draft and keeps what is already in the list.
            if (this._blockRefresh) return base.OnRefresh();
            var expenses = _parameter.DraftState.GetExpenses(ExpenseType.CratingCharges);
            RefreshExpenses(expenses);
            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {

            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.CratingCharges);
        }

        protected override async Task OnNext()
        {
           
            // Runs before the busy flag goes up; if the state comes out invalid the method returns
            // with nothing saved.
            await base.OnNext();

            //Make sure that the state is legit. Do no go any further if not
            if (!IsValid) return;

            try
            {
                IsBusy = true;
                // The list goes into the draft with the next step, and SaveDraft finishes before
                // navigation starts.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.CratingCharges, _pageNodeManager.NextStep);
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
                // On back the list is kept with the previous step even if invalid, then saved
                // before leaving the page.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.CratingCharges, _pageNodeManager.PreviousStep);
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
