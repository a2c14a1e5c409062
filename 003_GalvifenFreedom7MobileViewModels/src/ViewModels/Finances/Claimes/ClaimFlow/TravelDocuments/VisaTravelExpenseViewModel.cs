/*
 * Lists the draft's VisaTravelExpense entries for editing. Every expense added here receives a
 * date-of-service header through the ExpenseAdded handler. OnRefresh loads the entries from the
 * draft unless _blockRefresh is set. UpdateDraft, OnNext and OnBack store Expenses back under the
 * same type; OnNext and OnBack include the next or previous step, save the draft and then
 * navigate.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross.Commands;
using System;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TravelDocuments
{
    public class VisaTravelExpenseViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {

        public VisaTravelExpenseViewModel() : base()
        {
            // Hooked up in the constructor so the header is set on each expense this page adds.
            ExpenseAdded += VisaTravelExpenseViewModel_ExpenseAdded;
        }

        private void VisaTravelExpenseViewModel_ExpenseAdded(object sender, ExpenseDetailsModel e)
        {
            e.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("TITLE_TRAVEL_OBTAINING");
            await base.OnLoad();
        }
        protected override Task OnRefresh()
        {
            // Refresh keeps the on-screen entries while _blockRefresh is set.
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }

            var expenses = _parameter.DraftState.GetExpenses(ExpenseType.VisaTravelExpense);
            RefreshExpenses(expenses);
            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            _parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.VisaTravelExpense);
        }

        protected override async Task OnNext()
        {
            await base.OnNext();
            // IsValid is checked only after base.OnNext; a false value returns before anything is
            // stored.
            if (IsValid == false)
            {
                return;
            }

            try
            {
                IsBusy = true;
                _parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.VisaTravelExpense, _pageNodeManager.NextStep);

                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                // finally resets IsBusy whatever happens in saving or navigation.
                IsBusy = false;
            }
        }
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;

                // Back stores the entries with the previous step before saving, so they persist.
                _parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.VisaTravelExpense, _pageNodeManager.PreviousStep);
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
