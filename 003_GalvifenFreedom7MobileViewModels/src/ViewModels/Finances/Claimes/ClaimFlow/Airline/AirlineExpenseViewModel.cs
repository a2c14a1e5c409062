/*
 * Edits airline expenses as date-range entries in the claim draft. OnLoad and OnRefresh put the
 * page's start and end date headers on the expense models. Unless _blockRefresh is set, OnRefresh
 * reloads the airline expenses from the draft. Every draft write uses ExpenseType.Airline. OnNext
 * stops when the page is invalid, and both Next and Back save the draft together with the step
 * being moved to before they navigate.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Airline
{
    public class AirlineExpenseViewModel : BaseExpenseViewModel<DateRangeExpenseDetailsModel>
    {
        public AirlineExpenseViewModel()
        {
        }

        /// <summary>
        /// Overrides only the end date label; the start label comes from StartDateTitle in the base
        /// class.
        /// </summary>
        public override string EndDateTitle
        {
            get { return TextSource.GetText("END_DATE_LABEL"); }
        }

        protected override async Task OnLoad()
        {
            await base.OnLoad();

            // At load only the first expense, if there is one, gets the headers; OnRefresh applies
            // them to every expense it reloads.
            var airline = Expenses?.FirstOrDefault();

            if (airline != null)
            {
                airline.StartHeader = StartDateTitle;
                airline.EndHeader = EndDateTitle;
            }

            Title = TextSource.GetText("TITLE_AIRLINE");
        }

        protected override Task OnRefresh()
        {
            // When refresh is blocked, the draft is not reread and the expenses on screen are left
            // as they are.
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }

            var airlineExpenses = _parameter?.DraftState?.GetDateRangeExpenses(Web.Finance1Models.ExpenseType.Airline);
            RefreshExpenses(airlineExpenses);

            // The headers are set on the same objects that were handed to RefreshExpenses, so the
            // displayed entries pick them up.
            foreach (var expense in airlineExpenses)
            {
                expense.StartHeader = StartDateTitle;
                expense.EndHeader = EndDateTitle;
            }

            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.Airline);
        }

        protected override async Task OnNext()
        {
            await base.OnNext();
            // IsValid is checked only after base.OnNext has run, so anything that step updates is
            // taken into account before the draft is written.
            if (!IsValid)
            {
                return;
            }

            try
            {
                IsBusy = true;
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.Airline, _pageNodeManager.NextStep);
                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Unlike OnNext, going back does no validity check, so incomplete entries are still
        /// written to the draft and saved.
        /// </summary>
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.Airline, _pageNodeManager.PreviousStep);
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
