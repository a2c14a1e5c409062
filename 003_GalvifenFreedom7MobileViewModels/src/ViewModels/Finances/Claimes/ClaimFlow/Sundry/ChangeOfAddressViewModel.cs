/*
 * Backs the change of address expense screen in the sundry claim flow. Refresh pulls
 * change-of-address expenses from the parameter's draft state into the list, unless refresh is
 * blocked. Update, next and back each push the list back to the draft under that same expense
 * type, next and back also recording the step the flow moves to. Every expense added gets a
 * date-of-service header. Next proceeds only on a valid state; back saves regardless.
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
    public class ChangeOfAddressViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        public ChangeOfAddressViewModel()
        {
            ExpenseAdded += ChangeOfAddressViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Each new list entry gets the date-of-service header as it is added.
        /// </summary>
        void ChangeOfAddressViewModel_ExpenseAdded(object? sender, ExpenseDetailsModel e)
        {
            e.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("TITLE_CHANGE_ADDRESS");
           

            await base.OnLoad();
        }

        protected override Task OnRefresh()
        {
            // Returning the base refresh directly when blocked leaves the list untouched rather
            // than overwriting it from the draft.
            if (this._blockRefresh) return base.OnRefresh();
            var expenses = _parameter.DraftState.GetExpenses(ExpenseType.ChangeOfAddressExpenses);
            RefreshExpenses(expenses);
            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {

            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ChangeOfAddressExpenses);
        }

        protected override async Task OnNext()
        {
           
            // Validation happens before IsBusy is raised; an invalid result returns early and the
            // draft stays as it was.
            await base.OnNext();

            //Make sure that the state is legit. Do no go any further if not
            if (!IsValid) return;

            try
            {
                IsBusy = true;
                // The step being moved to is saved alongside the list, and SaveDraft completes
                // before Next is called.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ChangeOfAddressExpenses, _pageNodeManager.NextStep);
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
                // Back stores the list with the previous step without checking validity, so
                // unfinished entries survive the return.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ChangeOfAddressExpenses, _pageNodeManager.PreviousStep);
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
