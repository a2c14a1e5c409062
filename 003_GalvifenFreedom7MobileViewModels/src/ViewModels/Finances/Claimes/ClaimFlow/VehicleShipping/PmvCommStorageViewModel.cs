/*
 * Edits the commercial storage expense list stored in the draft under
 * ExpenseType.POVSynopsisEntry, using PmvCommStorageExpenseModel items with no extra setup per
 * item. Loading, UpdateDraft and OnNext reach the draft through ?., so they skip it when the
 * parameter or draft state is missing. OnNext and OnBack store the list with the next or previous
 * step, save and navigate, and showTrailer is true in every update.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.VehicleShipping
{
    public class PmvCommStorageViewModel : BaseExpenseViewModel<PmvCommStorageExpenseModel>
    {
        public PmvCommStorageViewModel()
        {; }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("TITLE_PMV_COMERCIAL");
            await base.OnLoad();
        }

        /// <summary>
        /// Reloads from the draft unless _blockRefresh is set; a missing draft hands
        /// RefreshExpenses a null list.
        /// </summary>
        protected override Task OnRefresh()
        {
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }

            var expenses = _parameter?.DraftState?.GetPmvCommStorageExpenses(ExpenseType.POVSynopsisEntry);
            RefreshExpenses(expenses);
            return base.OnRefresh();
        }

        /// <summary>
        /// Stores the list without a step and does not save.
        /// </summary>
        protected override async Task UpdateDraft()
        {
            _parameter?.DraftState?.UpdateExpenses(Expenses, ExpenseType.POVSynopsisEntry, showTrailer: true);
        }

        /// <summary>
        /// The write, save and forward navigation happen only after base.OnNext leaves IsValid
        /// true.
        /// </summary>
        protected override async Task OnNext()
        {
            await base.OnNext();

            if (!IsValid)
                return;
            try
            {
                IsBusy = true;
                _parameter?.DraftState?.UpdateExpenses(Expenses, ExpenseType.POVSynopsisEntry, nextStep: _pageNodeManager.NextStep, showTrailer: true);
                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Stores the list with PreviousStep without validating, then saves and navigates back.
        /// </summary>
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = false;
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.POVSynopsisEntry, nextStep: _pageNodeManager.PreviousStep, showTrailer: true);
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
