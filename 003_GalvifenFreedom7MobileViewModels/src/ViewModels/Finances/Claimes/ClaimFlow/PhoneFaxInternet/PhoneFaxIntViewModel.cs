/*
 * Backs the phone and fax step of a claim flow by keeping its on-screen expenses in step with the
 * PhoneFax expenses in the draft state held by _parameter. OnRefresh loads them unless
 * _blockRefresh is set. UpdateDraft writes them back. OnNext and OnBack store them with a target
 * step, save the draft and then move through _pageNodeManager.
 */
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PhoneFaxInternet
{
    public class PhoneFaxIntViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("CLAIMS_PHONETITLE");
            await base.OnLoad();
        }

        protected override Task OnRefresh()
        {
            // While _blockRefresh is set, the draft is not read, so the expenses already on screen
            // are kept.
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }

            var items = _parameter.DraftState.GetExpenses(ExpenseType.PhoneFax);

            RefreshExpenses(items);

            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.PhoneFax);
        }

        protected override async Task OnNext()
        {
            await base.OnNext();

            // IsValid is read only after base.OnNext finishes; when it is false, nothing is saved
            // and the page does not advance.
            if (!IsValid)
            {
                return;
            }

            try
            {
                IsBusy = true;
                // The draft is saved after the update and before navigation, so the stored state
                // includes NextStep ahead of the page change.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.PhoneFax, _pageNodeManager.NextStep);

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
                // No validity check runs on this path, so the expenses are saved as they stand,
                // even when incomplete.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.PhoneFax, _pageNodeManager.PreviousStep);
            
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
