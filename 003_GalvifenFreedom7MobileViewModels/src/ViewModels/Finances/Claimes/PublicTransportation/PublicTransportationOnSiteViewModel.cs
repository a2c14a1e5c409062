/*
 * Gives the on-site public-transport page of the claim flow the same edit cycle as the carrier
 * page, but keyed to PBLC_TR_ADT. The page title comes from the travel draft state rather than
 * from a text resource. Refresh loads the matching expenses from the shared draft. Next, after
 * validation, and Back, without it, each write the list with the target step, save and then
 * navigate, all with the busy flag set.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.PublicTransportation
{
    public class PublicTransportationOnSiteViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {

        #region Overrides

        protected override async Task OnLoad()
        {
            // If TravelDraftState is null, the null-conditional leaves Title null instead of
            // throwing.
            Title = TravelDraftState?.PublicTransportationOnSiteTitle;

            await base.OnLoad();
        }

        protected override Task OnRefresh()
        {
            //workaround for method OnRefresh that calls when you choose camera in Base method
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }
            // This uses the PBLC_TR_ADT slice of the draft, which keeps these entries apart from
            // the PUBLIC_TR ones edited on the carrier page.
            var expensesToView = _parameter.DraftState.GetExpenses(ExpenseType.PBLC_TR_ADT);
            RefreshExpenses(expensesToView);
            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.PBLC_TR_ADT);
        }

        protected override async Task OnNext()
        {
            await base.OnNext();
            // Nothing is written when the base OnNext leaves IsValid false.
            if (!IsValid)
            {
                return;
            }
            try
            {
                IsBusy = true;
                // The draft is written before saving and navigating, so the next page reads the
                // list as edited here.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.PBLC_TR_ADT, _pageNodeManager.NextStep);

                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter);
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
                // Back saves the current list without validating it, and the finally block below
                // resets IsBusy whatever happens.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.PBLC_TR_ADT, _pageNodeManager.PreviousStep);

                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        #endregion
    }
}
