/*
 * Runs the claim flow's gas-expense page against the draft's ExpenseGas entries. Refresh copies
 * them into the page list unless _blockRefresh is set. Next runs base validation and returns early
 * when IsValid is false. Otherwise it stores the list with the next step, saves the draft and
 * navigates on. Back stores the list with the previous step and saves it without validating.
 */
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Gas
{
    public class GasExpenseViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        public GasExpenseViewModel() : base()
        {
        }
        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("ClAIM_GAS_TEXT");
            await base.OnLoad();
        }
        protected override Task OnRefresh()
        {
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }
            // Reloads from the draft on each unblocked refresh, replacing whatever the list held.
            var expenses = _parameter.DraftState.GetExpenses(ExpenseType.ExpenseGas);
            RefreshExpenses(expenses);
            
            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // Same write as in OnNext and OnBack, but with no step argument.
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ExpenseGas);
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

                // Saving is awaited before Next, so the move happens only after the draft save
                // completes.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ExpenseGas, _pageNodeManager.NextStep);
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

                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ExpenseGas, _pageNodeManager.PreviousStep);
                await SaveDraft();

                // Navigation back follows the save, and IsBusy stays true through both steps.
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
