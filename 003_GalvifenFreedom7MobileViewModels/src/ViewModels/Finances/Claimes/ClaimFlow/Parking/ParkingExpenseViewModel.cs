/*
 * Runs the parking-cost step of the claim flow. On refresh it loads the ParkingCost expenses from
 * the shared draft state, unless refresh is blocked. On next or back it writes the edited Expenses
 * back into the draft with mustBeFilled set and tagged with the step it leads to. It then saves
 * the draft and navigates. Next stops early when the base class leaves IsValid false.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using System.Threading.Tasks;


namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Parking
{
    public class ParkingExpenseViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        public ParkingExpenseViewModel()
        {
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("ClAIM_ITEM_TEXT");
            await base.OnLoad();
        }

        protected override Task OnRefresh()
        {
            // When refresh is blocked the draft is not reread, so the current Expenses are not
            // replaced.
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }
            var expenses = _parameter.DraftState.GetExpenses(ExpenseType.ParkingCost);
            RefreshExpenses(expenses);
            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ParkingCost, mustBeFilled: true);
        }


        protected override async Task OnNext()
        {
            await base.OnNext();
            if (!IsValid)
                return;
            try
            {
                IsBusy = true;
                // The draft is updated before SaveDraft so the saved copy holds these expenses and
                // the next step. IsBusy is cleared in finally even when saving or navigation
                // throws.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ParkingCost, _pageNodeManager.NextStep, mustBeFilled: true);
                await SaveDraft();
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
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ParkingCost, _pageNodeManager.PreviousStep, mustBeFilled: true);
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
