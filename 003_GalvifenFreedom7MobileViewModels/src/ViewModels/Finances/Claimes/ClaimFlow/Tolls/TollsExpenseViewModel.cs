/*
 * A claim-flow page for toll expenses, holding plain expense details loaded from the shared draft
 * state under ExpenseType.Tolls. Every write back to the draft passes true as a fourth argument to
 * UpdateExpenses, which the other pages in this document do not. This covers draft update, Next
 * and Back. Next saves and navigates only when IsValid holds, and Back saves without checking.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using System.Threading.Tasks;
using Galvifen.Freedom7.Web.Finance1Models;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using System;


namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Tolls
{
    public class TollsExpenseViewModel : BaseExpenseViewModel<ExpenseDetailsModel>

    {
        public TollsExpenseViewModel() : base()

        {
        }

        protected override async Task OnLoad()
        {
            // The title comes from the text source here, not from TravelDraftState as on the taxi
            // pages.
            this.Title = TextSource.GetText("ClAIM_TOLLS_TEXT");
            await base.OnLoad();
        }

        protected override Task OnRefresh()
        {
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }

            var list = this._parameter.DraftState.GetExpenses(ExpenseType.Tolls);
            this.RefreshExpenses(list);

            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // Passes null for the step, where OnNext and OnBack pass NextStep and PreviousStep;
            // the trailing true matches theirs.
            this._parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.Tolls, null, true);
        }

        protected override async Task OnNext()
        {
            await base.OnNext();

            // An invalid page returns before IsBusy is set, so no draft write or save happens.
            if (!IsValid)
            {
                return;
            }

            try
            {
                IsBusy = true;
                this._parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.Tolls, _pageNodeManager.NextStep, true);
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
                // Stores with PreviousStep and the same true flag, then saves and navigates back,
                // clearing IsBusy in finally.
                this._parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.Tolls, _pageNodeManager.PreviousStep, true);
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
