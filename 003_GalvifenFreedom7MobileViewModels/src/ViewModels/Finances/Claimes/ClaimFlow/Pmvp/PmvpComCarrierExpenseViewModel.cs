/*
 * Edits the list of passenger rides, keeping them in the draft state. Moving on or back writes the
 * expenses into the draft together with the step being moved to, then saves the draft, then asks
 * the page node manager to change page. IsBusy stays set for the whole sequence.
 */
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmvp
{
    /// <summary>
    /// Rides as a passenger in a personal vehicle to and from the commercial carrier, saved as
    /// ExpenseType.ECS1.
    /// </summary>
    public class PmvpComCarrierExpenseViewModel : BaseExpenseViewModel<PmvpExpenseDetailsModel>
    {
        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("CLAIMS_PMVPASSENGER");
            await base.OnLoad();
        }

        protected override Task OnRefresh()
        {
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }

            // Unless the refresh is blocked, the list is reloaded from the draft's ECS1 expenses;
            // the base refresh runs in both cases.
            RefreshExpenses(_parameter.DraftState.GetPmvpExpenses(ExpenseType.ECS1));
            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            _parameter.DraftState.UpdatePmvp(Expenses, ExpenseType.ECS1);
        }

        protected override async Task OnNext()
        {
            // The base step decides IsValid; an invalid page stays where it is, and the draft is
            // neither written nor saved.
            await base.OnNext();
            if (!IsValid)
            {
                return;
            }

            try
            {
                IsBusy = true;
                _parameter.DraftState.UpdatePmvp(Expenses, ExpenseType.ECS1, _pageNodeManager.NextStep);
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
                // Going back writes and saves the draft without a validity check, so unfinished
                // entries are kept.
                _parameter.DraftState.UpdatePmvp(Expenses, ExpenseType.ECS1, _pageNodeManager.PreviousStep);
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
