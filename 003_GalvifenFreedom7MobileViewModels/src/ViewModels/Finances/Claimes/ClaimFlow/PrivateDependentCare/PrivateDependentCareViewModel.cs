/*
 * Edits the private dependent care expenses, kept in the draft state through the general
 * GetExpenses and UpdateExpenses calls rather than a dedicated accessor. It follows the same order
 * as the other expense pages: it refreshes from the draft unless the refresh is blocked, and it
 * validates on Next. It then writes the expenses with the target step, saves the draft and changes
 * page while IsBusy is set.
 */
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PrivateDependentCare
{
    /// <summary>
    /// Dependent care given by an individual, not a commercial establishment, saved as
    /// ExpenseType.PurchaseOrRepairDepCare; choosing another type of care takes it out of the flow.
    /// </summary>
    public class PrivateDependentCareViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("TITLE_NON_COMMERCIAL");
            await base.OnLoad();
        }

        protected override Task OnRefresh()
        {
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }

            RefreshExpenses(_parameter.DraftState.GetExpenses(ExpenseType.PurchaseOrRepairDepCare));
            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // UpdateDraft writes the expenses with no step and does not save; OnNext and OnBack
            // pass the target step and then save.
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.PurchaseOrRepairDepCare);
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
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.PurchaseOrRepairDepCare, _pageNodeManager.NextStep);
                await SaveDraft();
                // IsBusy is cleared in finally, so a failed save or navigation does not leave the
                // page busy.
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
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.PurchaseOrRepairDepCare, _pageNodeManager.PreviousStep);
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
