/*
 * Lists the draft's UsFederalImmigrationExpense entries for editing. New expenses get a
 * date-of-service header from the ExpenseAdded handler. OnRefresh pulls the entries from the draft
 * unless _blockRefresh is set. UpdateDraft stores them without a step, while OnNext and OnBack
 * store them with the next or previous step, save the draft and then navigate.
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
    public class USFederalImmigrationViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        public USFederalImmigrationViewModel() : base()
        {
            // Subscribed once per instance, so every expense this page adds gets the header set in
            // the handler.
            ExpenseAdded += USFederalImmigrationViewModel_ExpenseAdded;
        }

        private void USFederalImmigrationViewModel_ExpenseAdded(object sender, ExpenseDetailsModel e)
        {
            e.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("TITLE_US_FEDERAL");
            await base.OnLoad();
        }
        protected override Task OnRefresh()
        {
            // With _blockRefresh set, the list is left as it is instead of being replaced from the
            // draft.
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }

            var expenses = _parameter.DraftState.GetExpenses(ExpenseType.UsFederalImmigrationExpense);
            RefreshExpenses(expenses);
            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            _parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.UsFederalImmigrationExpense);
        }

        protected override async Task OnNext()
        {
            await base.OnNext();
            // A false IsValid after base.OnNext ends the call before the draft is touched.
            if (IsValid == false)
            {
                return;
            }

            try
            {
                IsBusy = true;
                _parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.UsFederalImmigrationExpense, _pageNodeManager.NextStep);

                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                // IsBusy is cleared in finally, even when saving or navigation throws.
                IsBusy = false;
            }
        }
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;

                // Backing out stores the entries as well, paired with the previous step.
                _parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.UsFederalImmigrationExpense, _pageNodeManager.PreviousStep);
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
