/*
 * Serves the claim-flow page for hot tub expenses, touching only the ExpenseType.HotTub list in
 * the draft at _parameter.DraftState. Refresh fills Expenses from that list and UpdateDraft stores
 * Expenses into it. Next checks validity first; both Next and Back store the list with a step,
 * save the draft, then navigate via _pageNodeManager.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.UtilitiesExpenses
{
    public class HotTubExpenseViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        public HotTubExpenseViewModel() : base()
        {
            ExpenseAdded += HotTubExpenseViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Each expense added through ExpenseAdded gets the date-of-service text as its date
        /// heading.
        /// </summary>
        private void HotTubExpenseViewModel_ExpenseAdded(object sender, ExpenseDetailsModel e)
        {
            e.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("TITLE_HOT_TUBE");
            await base.OnLoad();
        }

        protected override Task OnRefresh()
        {
            // While _blockRefresh is true the HotTub list is not reloaded and Expenses keeps its
            // current entries; the base refresh still runs.
            if (_blockRefresh) return base.OnRefresh();

            var expenses = _parameter.DraftState.GetExpenses(ExpenseType.HotTub);
            RefreshExpenses(expenses);
            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.HotTub);
        }

        protected override async Task OnNext()
        {
            await base.OnNext();
            // base.OnNext runs first, and the page goes no further when IsValid is false
            // afterwards.
            if (IsValid == false)
                return;


            try
            {
                IsBusy = true;

                // Writing the list with NextStep comes before SaveDraft, and navigation follows
                // the completed save; IsBusy is cleared in finally whatever happens.
                _parameter.DraftState.UpdateExpenses(Expenses,
                    ExpenseType.HotTub,
                    _pageNodeManager.NextStep);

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
                // Going back skips the IsValid check but still stores the list with PreviousStep
                // and saves before navigating.
                _parameter.DraftState.UpdateExpenses(Expenses,
                    ExpenseType.HotTub,
                    _pageNodeManager.PreviousStep);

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
