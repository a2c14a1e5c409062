/*
 * Lists the claim draft's expenses of type TravelToDepCareProvider. OnRefresh loads them through
 * GetTptDepCareExpenses unless _blockRefresh is set. UpdateDraft, OnNext and OnBack write Expenses
 * back; the last two also pass the next or previous step, then save the draft and navigate.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross.Commands;
using System;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TptDependentCare
{
    public class TptDependentCareViewModel : BaseExpenseViewModel<TptDependentCareExpenseModel>
    {
        public TptDependentCareViewModel() : base()
        {
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("TITLE_THIRD_PARTY");
            await base.OnLoad();
        }
        protected override Task OnRefresh()
        {
            // While _blockRefresh is set, the list on screen is kept and not reloaded from the
            // draft.
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }

            // If _parameter or DraftState is null, null is passed on to RefreshExpenses.
            var expenses = _parameter?.DraftState?.GetTptDepCareExpenses();
            RefreshExpenses(expenses);
            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            _parameter.DraftState.UpdateTptDepCareExpenses(this.Expenses, ExpenseType.TravelToDepCareProvider);
        }

        protected override async Task OnNext()
        {
            await base.OnNext();
            // IsValid is read after base.OnNext; when it is false, nothing is stored or saved and
            // the page stays.
            if (IsValid == false)
            {
                return;
            }

            try
            {
                IsBusy = true;
                _parameter.DraftState.UpdateTptDepCareExpenses(this.Expenses, ExpenseType.TravelToDepCareProvider, _pageNodeManager.NextStep);

                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                // IsBusy is reset in finally, so a failing save or navigation does not leave the
                // page busy.
                IsBusy = false;
            }
        }
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;

                // Going back also stores the current entries, so edits are kept in the saved
                // draft.
                _parameter.DraftState.UpdateTptDepCareExpenses(this.Expenses, ExpenseType.TravelToDepCareProvider, _pageNodeManager.PreviousStep);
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
