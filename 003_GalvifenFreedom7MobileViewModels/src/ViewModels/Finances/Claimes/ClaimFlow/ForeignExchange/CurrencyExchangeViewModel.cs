/*
 * Runs the claim flow's currency-exchange-fee page on the
 * ForeignExchangeCurrencyExchangeInternational expense type. Refresh copies that type's expenses
 * from the draft into the page list. Next and Back write the list back, save the draft and
 * navigate. Next stops first if base validation leaves IsValid false. An ExpenseAdded handler,
 * wired in the constructor, gives every newly added expense a date-of-service header instead of
 * the default one. Every UpdateExpenses call here passes false as its last argument.
 */
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ForeignExchange
{
    public class CurrencyExchangeViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        public CurrencyExchangeViewModel() : base()
        {
            // The handler is attached once, at construction, so it covers every expense added
            // during the page's lifetime.
            this.ExpenseAdded += CurrencyExchangeViewModel_ExpenseAdded;
        }

        private void CurrencyExchangeViewModel_ExpenseAdded(object sender, ExpenseDetailsModel e)
        {
            // Only the header text of the new expense changes; its other fields are left as the
            // base class created them.
            e.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("TITLE_CURRENCY_EXCHANGE_FEE");
            await base.OnLoad();
        }
        protected override Task OnRefresh()
        {
            // While _blockRefresh is set, the draft's expenses are not copied into the list and
            // only the base refresh runs.
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }
            var expenses = _parameter.DraftState.GetExpenses(ExpenseType.ForeignExchangeCurrencyExchangeInternational);
            RefreshExpenses(expenses);

            return base.OnRefresh();
        }
        protected override async Task UpdateDraft()
        {
            // A null step is passed here, so the draft is updated without any step from the page
            // node manager.
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ForeignExchangeCurrencyExchangeInternational, null, false);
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

                // Runs only after validation passes, and the save is awaited before Next is
                // called.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ForeignExchangeCurrencyExchangeInternational, _pageNodeManager.NextStep, false);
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

                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ForeignExchangeCurrencyExchangeInternational, _pageNodeManager.PreviousStep, false);
                await SaveDraft();

                // Back does not check IsValid, so the list is saved even if it would fail
                // validation.
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
