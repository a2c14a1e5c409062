/*
 * Edits rental car expenses of type THRentalCar, each of which wraps a date-range model. Entries
 * added through the ExpenseAdded event and entries reloaded in OnRefresh get the same treatment:
 * the range's start title comes from the entry's StartHeader and its end title is cleared.
 * Expenses are read through SETDraftState and written through _parameter.DraftState. Next and Back
 * both save the draft with the target step before navigating.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Airline
{
    public class SetRentalCarViewModel : BaseExpenseViewModel<SetRentalCarExpenseDetailsModel>
    {
        public SetRentalCarViewModel()
        {
            // Subscribing in the constructor means every expense added while the page is alive
            // gets its date-range titles set as soon as it is created.
            ExpenseAdded += SetRentalCarViewModel_ExpenseAdded;
        }

        private void SetRentalCarViewModel_ExpenseAdded(object sender, Models.DataModels.ExpenseDetails.SetRentalCarExpenseDetailsModel e)
        {
            e.DateRangeExpenseModel.ValidDateRange.StartTitle = e.StartHeader;
            // The end title is set to null here and in OnRefresh, so new and reloaded entries show
            // the same titles.
            e.DateRangeExpenseModel.ValidDateRange.EndTitle = null;
        }

        protected override async Task OnLoad()
        {
            await base.OnLoad();

            Title = TextSource.GetText("CLAIMS_RENTALCAR");
        }

        protected override Task OnRefresh()
        {
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }

            // If SETDraftState is null, the result is null; RefreshExpenses still receives it, and
            // the title loop below is skipped by the null check.
            var setRentalExpense = SETDraftState?.GetSetRentalCarExpenses(ExpenseType.THRentalCar);
            RefreshExpenses(setRentalExpense);

            if (setRentalExpense != null)
            {
                foreach (var expense in setRentalExpense)
                {
                    expense.DateRangeExpenseModel.ValidDateRange.StartTitle = expense.StartHeader;
                    expense.DateRangeExpenseModel.ValidDateRange.EndTitle = null;
                }
            }

            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.THRentalCar);
        }

        protected override async Task OnNext()
        {
            await base.OnNext();
            // Navigation stops here when the page is invalid after base.OnNext, so nothing is
            // saved on a failed forward move.
            if (!IsValid)
            {
                return;
            }

            try
            {
                IsBusy = true;
                IsValid = true;
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.THRentalCar, _pageNodeManager.NextStep);
                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Going back skips validation, so the current entries are written to the draft and saved
        /// even when they are incomplete.
        /// </summary>
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.THRentalCar, _pageNodeManager.PreviousStep);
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
