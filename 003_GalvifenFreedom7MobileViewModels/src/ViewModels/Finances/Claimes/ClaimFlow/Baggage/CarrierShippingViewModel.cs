/*
 * Edits the list of carrier-shipped baggage expenses. Refresh loads them from the draft state, and
 * UpdateDraft, Next and Back write the Expenses collection back under one fixed expense type. Next
 * and Back also record the step being moved to, save the draft and then navigate, with IsBusy
 * raised for that span and reset in finally. A failed validity check after base.OnNext stops Next
 * before anything is written.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Web = Galvifen.Freedom7.Web;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Baggage
{
    /// <summary>
    /// Expense entry page for baggage shipped by a carrier company, stored under the
    /// UnaccompaniedBaggageShippingCarrier expense type.
    /// </summary>
    public class CarrierShippingViewModel : BaseExpenseViewModel<CsBaggageExpenseDetailsModel>
    {
        /// <summary>
        /// Every write from this page uses this one expense type, keeping the three update paths
        /// consistent with each other.
        /// </summary>
        private const Web.Finance1Models.ExpenseType EXPENSE_TYPE = Web.Finance1Models.ExpenseType.UnaccompaniedBaggageShippingCarrier;

        public CarrierShippingViewModel()
        {
        }

		protected override async Task OnLoad()
        {
            Title = TextSource.GetText("CARRIER_SHIPPING_VM_TITLE");
            Instruction = TextSource.GetText("CARRIER_SHIPPING_VM_INSTRUCTION");
		    await base.OnLoad();
        }

        protected override Task OnRefresh()
        {
            // When _blockRefresh is set, the current Expenses are kept rather than reloaded from
            // the draft, though the base refresh still runs.
            if (_blockRefresh)
                return base.OnRefresh();
            var expensesData = _parameter.DraftState.GetCarrierShippingBaggageExpenses();
            RefreshExpenses(expensesData);
            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // Writes the expenses without a step, unlike Next and Back, which also pass the step
            // being navigated to.
            _parameter.DraftState.UpdateExpenses(Expenses, EXPENSE_TYPE);
        }
        protected override async Task OnNext()
        {
            await base.OnNext();
            // IsValid is checked only after base.OnNext completes; an invalid page returns before
            // IsBusy is raised or the draft changes.
            if (!IsValid)
                return;

            try
            {
                IsBusy = true;
                _parameter.DraftState.UpdateExpenses(Expenses, EXPENSE_TYPE, _pageNodeManager.NextStep);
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
                _parameter.DraftState.UpdateExpenses(Expenses, EXPENSE_TYPE, _pageNodeManager.PreviousStep);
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
