/*
 * Runs the claim flow's loss-on-exchange page on the
 * ForeignExchangeCurrencyExchangeLossDueInternational expense type. Refresh loads that type's
 * expenses from the draft unless _blockRefresh is set. Next validates, writes the list to the
 * draft with the next step, saves it and navigates forward. Back does the same with the previous
 * step but skips validation. The constructor subscribes to ExpenseAdded so that each new expense
 * asks for a bank statement as its attachment and shows a date-of-service header.
 */
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ForeignExchange
{
    public class LossOnExchangeViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        public LossOnExchangeViewModel() : base()
        {
            // Subscribed in the constructor, so expenses added at any point are relabelled.
            this.ExpenseAdded += LossOnExchangeViewModel_ExpenseAdded;
        }

        private void LossOnExchangeViewModel_ExpenseAdded(object sender, ExpenseDetailsModel e)
        {
            // Replaces the receipt section's attach prompt with the bank-statement text for this
            // expense type only.
            e.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("ATTACH_BANK_STATEMENT");
            e.ExpenseModel.DateHeader= TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("TITLE_LOSS_ON_EXCHANGE");
            await base.OnLoad();
        }

        protected override Task OnRefresh()
        {
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }
            // Only expenses of the loss-on-exchange type are read; the draft's other expense types
            // are left out of this page.
            var expenses = _parameter.DraftState.GetExpenses(ExpenseType.ForeignExchangeCurrencyExchangeLossDueInternational);
            RefreshExpenses(expenses);
            
            return base.OnRefresh();
        }
        protected override async Task UpdateDraft()
        {
            // Writes with a null step and false, matching the trailing false used by OnNext and
            // OnBack here.
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ForeignExchangeCurrencyExchangeLossDueInternational, null, false);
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

                // Reached only when IsValid is true after base.OnNext; otherwise nothing is
                // written or saved.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ForeignExchangeCurrencyExchangeLossDueInternational, _pageNodeManager.NextStep, false);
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

                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ForeignExchangeCurrencyExchangeLossDueInternational, _pageNodeManager.PreviousStep, false);
                await SaveDraft();

                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                // Reset in finally so the page is not left busy if saving or navigating throws.
                IsBusy = false;
            }
        }
    }
}
