/*
 * Runs the claim-flow page for common-carrier transportation, using the generic expense model and
 * the draft state's general GetExpenses and UpdateExpenses calls. OnRefresh loads this type's
 * entries into the base list unless refresh is blocked. OnNext validates, then stores the entries
 * with the next step, saves and moves on; OnBack stores and saves with the previous step before
 * moving back.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using System;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherTransportation
{
    public class OtherTranComCarrierViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        public OtherTranComCarrierViewModel() : base()
        {
        }

        protected async override Task OnLoad()
        {
            Title = TextSource.GetText("TITLE_OTHER_TRANSPORTATION");

            await base.OnLoad();
        }

        /// <summary>
        /// Not async; each path returns the base refresh task directly, so callers await it.
        /// </summary>
        protected override Task OnRefresh()
        {
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }

            // Loads only the entries stored under the common-carrier type.
            var expenses = _parameter.DraftState.GetExpenses(ExpenseType.OtherTransCommonCarrier);
            RefreshExpenses(expenses);
            return base.OnRefresh();
        }

        protected async override Task UpdateDraft()
        {
            _parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.OtherTransCommonCarrier);
        }

        protected async override Task OnNext()
        {
            // Runs before the try, so IsBusy is not set during validation; when IsValid is false
            // the method returns without storing, saving or navigating.
            await base.OnNext();

            if (!IsValid) return;

            try
            {
                IsBusy = true;

                // The list and next step are written before SaveDraft so the save includes them.
                _parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.OtherTransCommonCarrier, _pageNodeManager.NextStep);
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

                // The back path skips validation, so partly filled entries are stored and saved
                // before leaving.
                _parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.OtherTransCommonCarrier, _pageNodeManager.PreviousStep);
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
