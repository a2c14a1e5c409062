/*
 * Lists the draft's VisaExpense entries for editing. The ExpenseAdded handler gives each new
 * expense a date-of-service header. OnRefresh reloads the list from the draft unless _blockRefresh
 * is set. UpdateDraft, OnNext and OnBack write Expenses back as VisaExpense; the navigation
 * methods add the target step, save the draft and move on.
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
    public class VisaExpenseViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        public VisaExpenseViewModel() : base()
        {
            // The handler is bound in the constructor, before any expense can be added.
            ExpenseAdded += VisaExpenseViewModel_ExpenseAdded;
        }

        private void VisaExpenseViewModel_ExpenseAdded(object sender, ExpenseDetailsModel e)
        {
            e.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("TITLE_VISA_EXPENSE");
            await base.OnLoad();
        }
        protected override Task OnRefresh()
        {
            // A set _blockRefresh keeps the current entries instead of reloading them.
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }

            var expenses = _parameter.DraftState.GetExpenses(ExpenseType.VisaExpense);
            RefreshExpenses(expenses);
            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            _parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.VisaExpense);
        }

        protected override async Task OnNext()
        {
            await base.OnNext();
            // Stops when IsValid is false after base.OnNext, so invalid entries are neither stored
            // nor saved.
            if (IsValid == false)
            {
                return;
            }

            try
            {
                IsBusy = true;
                _parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.VisaExpense, _pageNodeManager.NextStep);

                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                // Resetting IsBusy in finally keeps the page usable after a failed save or
                // navigation.
                IsBusy = false;
            }
        }
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;

                // Entries are written on Back too, with the previous step, so edits are not lost.
                _parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.VisaExpense, _pageNodeManager.PreviousStep);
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
