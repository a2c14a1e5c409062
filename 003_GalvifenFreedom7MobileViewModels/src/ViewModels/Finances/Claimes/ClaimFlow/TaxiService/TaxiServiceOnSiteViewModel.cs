/*
 * A claim-flow page for on-site taxi service expenses. On refresh it reads them from the shared
 * draft state under ExpenseType.TaxiServiceOnSite, and it writes them back on draft update, Next
 * and Back. Next stops when validation fails, and otherwise stores the expenses with the next
 * step, saves and navigates. Back does the same with the previous step and no validation.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using System.Threading.Tasks;
using Galvifen.Freedom7.Web.Finance1Models;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TaxiService
{
    public class TaxiServiceOnSiteViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        public TaxiServiceOnSiteViewModel() : base()

        {
        }

        protected override async Task OnLoad()
        {
            // The null-conditional sets Title to null when TravelDraftState is null, instead of
            // throwing.
            this.Title = TravelDraftState?.TaxiServiceOnSiteTitle;
            await base.OnLoad();
        }

        protected override Task OnRefresh()
        {
            // While _blockRefresh is set, the draft is not read and only the base refresh runs.
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }

            var list = this._parameter.DraftState.GetExpenses(ExpenseType.TaxiServiceOnSite);
            this.RefreshExpenses(list);
            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            this._parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.TaxiServiceOnSite);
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
                // Writing the draft before awaiting SaveDraft means the save runs after the list
                // and NextStep are stored.
                this._parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.TaxiServiceOnSite, _pageNodeManager.NextStep);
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
                // No validity check precedes this, so incomplete entries are saved on the way
                // back.
                this._parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.TaxiServiceOnSite, _pageNodeManager.PreviousStep);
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
