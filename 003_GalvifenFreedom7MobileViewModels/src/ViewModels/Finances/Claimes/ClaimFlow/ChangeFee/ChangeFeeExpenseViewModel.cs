/*
 * Drives the change-fee expense page: it loads the draft's change-fee expenses into the shared
 * expense list and writes that list back. OnRefresh fills the list unless _blockRefresh is set.
 * UpdateDraft saves the list without a step. OnNext and OnBack save it with the step being moved
 * to, persist the draft and navigate.
 */
using System;
using Galvifen.Freedom7.Mobile.Services;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ChangeFee
{
    public class ChangeFeeExpenseViewModel : BaseExpenseViewModel<ChangeFeeExpenseModel>
    {

        protected override async System.Threading.Tasks.Task OnLoad()
        {
            Title = TextSource.GetText("CHANGE_FEE_EXPENSE");

            await base.OnLoad();
        }

        protected override System.Threading.Tasks.Task OnRefresh()
        {
            // When refresh is blocked, the current list is kept as edited instead of being
            // reloaded from the draft.
            if (_blockRefresh)
                return base.OnRefresh();

            // Load Change Fee expenses
            var chgFeeExpenses = _parameter?.DraftState?.GetChangeFeeExpenses();
            // If _parameter or its DraftState is null, null is passed on to RefreshExpenses.
            RefreshExpenses(chgFeeExpenses);

            return base.OnRefresh();
        }

        protected async override System.Threading.Tasks.Task UpdateDraft()
        {
            // Save Change Fee expenses
            _parameter?.DraftState?.UpdateChangeFeeExpenses(Expenses);
        }

        protected override async System.Threading.Tasks.Task OnNext()
        {
            try
            {
                IsBusy = true;

                await base.OnNext();
                // An invalid page stops here: nothing is saved and the page does not advance, and
                // the finally block still clears the busy state.
                if (!IsValid)
                    return;

                // Save Change Fee expenses
                // Need to pass in _pageNodeManager.NextStep so steps do not get out of sync
                _parameter.DraftState.UpdateChangeFeeExpenses(Expenses, _pageNodeManager.NextStep);
                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected override async System.Threading.Tasks.Task OnBack()
        {
            try
            {
                IsBusy = true;
                // Save Change Fee expenses
                // Need to pass in _pageNodeManager.PreviousStep so steps do not get out of sync
                _parameter.DraftState.UpdateChangeFeeExpenses(Expenses, _pageNodeManager.PreviousStep);
                // Going back saves the list without the validity check that OnNext applies, so
                // unfinished entries are kept in the draft.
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
