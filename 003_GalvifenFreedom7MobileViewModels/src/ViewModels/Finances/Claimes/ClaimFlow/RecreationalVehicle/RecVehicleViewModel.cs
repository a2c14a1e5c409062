/*
 * Handles the recreational vehicle expense page on top of BaseExpenseViewModel, which holds the
 * date-range expense cards. Each card's date range is labelled as arrival and departure in two
 * places: when the base raises ExpenseAdded, and after OnRefresh loads the draft's
 * RecreationalVehicle expenses. OnNext and OnBack write the base's Expenses collection to the
 * draft with NextStep or PreviousStep, save the draft and then navigate. UpdateDraft writes the
 * same collection with a null step.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RecreationalVehicle
{
    public class RecVehicleViewModel : BaseExpenseViewModel<DateRangeExpenseDetailsModel>
    {
        public RecVehicleViewModel() : base()
        {
            // Subscribing in the constructor means every card the base adds afterwards gets the
            // arrival and departure labels.
            ExpenseAdded += RecVehicleViewModel_ExpenseAdded;
        }

        /// <summary>
        /// The same labels are set both as the range's start and end titles and as the card's start
        /// and end headers.
        /// </summary>
        private void RecVehicleViewModel_ExpenseAdded(object sender, DateRangeExpenseDetailsModel e)
        {
            e.DateRangeExpenseModel.ValidDateRange.StartTitle = TextSource.GetText("CLAIMS_EXPENSEDETAILSARRIVAL");
            e.DateRangeExpenseModel.ValidDateRange.EndTitle = TextSource.GetText("CLAIMS_EXPENSEDETAILSDEPARTURE");
            e.StartHeader = TextSource.GetText("CLAIMS_EXPENSEDETAILSARRIVAL");
            e.EndHeader = TextSource.GetText("CLAIMS_EXPENSEDETAILSDEPARTURE");
        }

        protected override async Task OnLoad()
        {
            await base.OnLoad();
            // The page title is set only after the base load has completed.
            this.Title = TextSource.GetText("PERSONAL_VEHICLE");
        }

        /// <summary>
        /// Unless refresh is blocked, the draft's expenses are passed to RefreshExpenses and then
        /// given the same arrival and departure labels that ExpenseAdded applies.
        /// </summary>
        protected override Task OnRefresh()
        {
            if (_blockRefresh)
                return base.OnRefresh();

            var expenses = _parameter?.DraftState?.GetDateRangeExpenses(Web.Finance1Models.ExpenseType.RecreationalVehicle);
            RefreshExpenses(expenses);

            foreach(var expense in expenses)
            {
                expense.DateRangeExpenseModel.ValidDateRange.StartTitle = TextSource.GetText("CLAIMS_EXPENSEDETAILSARRIVAL");
                expense.DateRangeExpenseModel.ValidDateRange.EndTitle = TextSource.GetText("CLAIMS_EXPENSEDETAILSDEPARTURE");
                expense.StartHeader = TextSource.GetText("CLAIMS_EXPENSEDETAILSARRIVAL");
                expense.EndHeader = TextSource.GetText("CLAIMS_EXPENSEDETAILSDEPARTURE");
            }
            
            return base.OnRefresh();
        }


        protected override async Task UpdateDraft()
        {
            _parameter.DraftState.UpdateExpenses(this.Expenses, Web.Finance1Models.ExpenseType.RecreationalVehicle, null, true);
        }

        /// <summary>
        /// The base OnNext runs first, and its IsValid result decides whether the draft is updated,
        /// saved and advanced.
        /// </summary>
        protected override async Task OnNext()
        {
            await base.OnNext();

            if (!IsValid)
                return;

            try
            {
                IsValid = true;
                _parameter.DraftState.UpdateExpenses(this.Expenses, Web.Finance1Models.ExpenseType.RecreationalVehicle, _pageNodeManager.NextStep, true);
                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Going back saves the current cards with PreviousStep without any validation.
        /// </summary>
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
                _parameter.DraftState.UpdateExpenses(this.Expenses, Web.Finance1Models.ExpenseType.RecreationalVehicle, _pageNodeManager.PreviousStep, true);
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
