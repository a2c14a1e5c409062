/*
 * Keeps the claim flow's ferry-expense page in step with the claim draft. On refresh it loads the
 * draft's ferry expenses into the page's expense list. On Next or Back it writes that list back to
 * the draft under the ferry expense type, saves the draft and then moves to the next or previous
 * page. Only Next runs the base validation first, and it stops before saving when IsValid is
 * false.
 */
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Ferry
{
    public class FerryExpenseViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        public FerryExpenseViewModel() : base()
        {
        }
        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("ClAIM_FERRY_TEXT");
            await base.OnLoad();
        }
        protected override Task OnRefresh()
        {
            // While _blockRefresh is set, RefreshExpenses is skipped, so the list on screen is not
            // reloaded from the draft.
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }
            var expenses = _parameter.DraftState.GetExpenses(ExpenseType.ExpenseFerry);
            RefreshExpenses(expenses);

            return base.OnRefresh();
        }
        protected override async Task UpdateDraft()
        {
            // No step is passed here; OnNext and OnBack also pass the step they are moving to.
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ExpenseFerry);
        }

        protected override async Task OnNext()
        {
            await base.OnNext();
            if (!IsValid)
            {
                return;
            }
            try
            {
                IsBusy = true;

                // The draft is updated and saved before navigation, so the page that follows reads
                // the saved expenses.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ExpenseFerry, _pageNodeManager.NextStep);
                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                // Cleared in finally, so a failed save or navigation still releases the busy
                // state.
                IsBusy = false;
            }
        }

        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;

                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ExpenseFerry, _pageNodeManager.PreviousStep);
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
