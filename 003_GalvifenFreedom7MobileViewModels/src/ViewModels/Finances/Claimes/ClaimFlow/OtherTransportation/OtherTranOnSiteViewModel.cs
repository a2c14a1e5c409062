/*
 * Runs the claim-flow page for on-site transportation, using the generic expense model stored
 * under the on-site expense type. The title comes from the travel draft state rather than a text
 * key. OnRefresh loads this type's entries from the draft unless refresh is blocked. OnNext
 * validates, then stores with the next step, saves and navigates; OnBack stores and saves with the
 * previous step before navigating back.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using System;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherTransportation
{
    public class OtherTranOnSiteViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        public OtherTranOnSiteViewModel() : base()
        {
        }

        protected async override Task OnLoad()
        {
            // The title is null when TravelDraftState is null.
            Title = TravelDraftState?.OtherTransportationOnSiteTitle;

            await base.OnLoad();
        }

        protected override Task OnRefresh()
        {
            // When refresh is blocked, the draft is not reread and only the base refresh task is
            // returned.
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }

            // Reads only the entries stored under the on-site type and hands them to the base
            // list.
            var expenses = _parameter.DraftState.GetExpenses(ExpenseType.OtherTransportationOnSite);
            RefreshExpenses(expenses);
            return base.OnRefresh();
        }

        protected async override Task UpdateDraft()
        {
            _parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.OtherTransportationOnSite);
        }

        protected async override Task OnNext()
        {
            // Runs before IsBusy is set; on an invalid page the method stops here without storing
            // or navigating.
            await base.OnNext();

            if (!IsValid) return;

            try
            {
                IsBusy = true;

                // The draft gets the list and the next step ahead of SaveDraft, and navigation
                // waits for the save.
                _parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.OtherTransportationOnSite, _pageNodeManager.NextStep);
                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected async override Task OnBack()
        {
            try
            {
                IsBusy = true;

                // No validity check on the way back, so partial entries are stored and saved
                // before leaving.
                _parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.OtherTransportationOnSite, _pageNodeManager.PreviousStep);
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
