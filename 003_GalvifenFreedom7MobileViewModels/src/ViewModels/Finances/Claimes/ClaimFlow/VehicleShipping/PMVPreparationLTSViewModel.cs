/*
 * Edits the list of date-range expenses stored in the draft under
 * ExpenseType.POVPreparationTransportation. Each item shows both the date and the date-range field
 * and gets service date and location headers, both when it is newly added through ExpenseAdded and
 * when it is loaded in OnRefresh. UpdateDraft writes the list back without a step. OnNext, after
 * base validation, and OnBack write the list with the next or previous step, save the draft and
 * navigate. showTrailer is false in every update.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.VehicleShipping
{
    public class PMVPreparationLTSViewModel : BaseExpenseViewModel<DateRangeExpenseDetailsModel>
    {
        public PMVPreparationLTSViewModel()
        {
            ExpenseAdded += PMVPreparationLTSViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Gives a newly added expense the same headers and field visibility that OnRefresh applies
        /// to stored ones.
        /// </summary>
        private void PMVPreparationLTSViewModel_ExpenseAdded(object sender, DateRangeExpenseDetailsModel e)
        {
            e.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
            e.ExpenseModel.LocationHeader = TextSource.GetText("CLAIMS_LOCATIONOFSERVICETITLE");
            e.ExpenseModel.ShowDateAndDateRangeField = true;
        }

        /// <summary>
        /// Only the start title has text; the end title is left empty.
        /// </summary>
        public override string StartDateTitle => TextSource.GetText("CLAIMS_DATESOFPAYMENTS");
        public override string EndDateTitle => "";

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("TITLE_PMV_PREPARATION");
            await base.OnLoad();
        }

        protected override Task OnRefresh()
        {
            // With _blockRefresh set, the expenses are not reloaded from the draft, so the list
            // already in memory is kept.
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }

            // Headers are set before RefreshExpenses, so loaded items look the same as newly added
            // ones.
            var expenses = _parameter.DraftState.GetDateRangeExpenses(ExpenseType.POVPreparationTransportation);
            foreach (var expense in expenses)
            {
                expense.ExpenseModel.ShowDateAndDateRangeField = true;
                expense.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
                expense.ExpenseModel.LocationHeader = TextSource.GetText("CLAIMS_LOCATIONOFSERVICETITLE");
            }
            RefreshExpenses(expenses);
            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.POVPreparationTransportation, showTrailer: false);
        }

        /// <summary>
        /// The base class validates first; this method reads IsValid afterwards and stops without
        /// saving if it is false.
        /// </summary>
        protected override async Task OnNext()
        {
            await base.OnNext();

            if (!IsValid)
                return;
            try
            {
                IsBusy = true;
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.POVPreparationTransportation, nextStep: _pageNodeManager.NextStep, showTrailer: false);
                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Going back runs no validation, so incomplete expenses are still written to the draft
        /// with PreviousStep.
        /// </summary>
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.POVPreparationTransportation, nextStep: _pageNodeManager.PreviousStep, showTrailer: false);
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
