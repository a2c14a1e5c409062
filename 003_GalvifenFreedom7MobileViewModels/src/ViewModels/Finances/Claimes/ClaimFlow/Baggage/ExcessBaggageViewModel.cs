/*
 * Edits excess-baggage fee expenses, reading and writing them through the draft state's generic
 * expense calls keyed by ExpenseType.ExcessBaggage. Refresh reloads the list unless _blockRefresh
 * is set. Next checks validity first, then Next and Back store the Expenses with the target step,
 * save the draft and navigate, holding IsBusy until that finishes.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Web = Galvifen.Freedom7.Web;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Baggage
{
    public class ExcessBaggageViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        public ExcessBaggageViewModel() 
        {
        }

		protected override async Task OnLoad()
        {
		    // Only a title is set on this page; no Instruction is assigned.
		    Title = TextSource.GetText("EXCESS_BAGGAGE_FEE");
		    await base.OnLoad();
        }

        protected override Task OnRefresh()
        {
            // With _blockRefresh set, the in-memory Expenses are left as they are and only the
            // base refresh runs.
            if (_blockRefresh)
                return base.OnRefresh();
            var expensesData = _parameter.DraftState.GetExpenses(Web.Finance1Models.ExpenseType.ExcessBaggage);
            RefreshExpenses(expensesData);
            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // Stores the expenses with no step attached, unlike the Next and Back paths.
            _parameter.DraftState.UpdateExpenses(Expenses, Web.Finance1Models.ExpenseType.ExcessBaggage);
        }

        protected override async Task OnNext()
        {
            await base.OnNext();
            // An invalid page returns here, before the draft is updated or navigation happens.
            if (!IsValid)
                return;
            try
            {
                IsBusy = true;
                _parameter.DraftState.UpdateExpenses(Expenses, Web.Finance1Models.ExpenseType.ExcessBaggage, _pageNodeManager.NextStep);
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
                _parameter.DraftState.UpdateExpenses(Expenses, Web.Finance1Models.ExpenseType.ExcessBaggage, _pageNodeManager.PreviousStep);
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
