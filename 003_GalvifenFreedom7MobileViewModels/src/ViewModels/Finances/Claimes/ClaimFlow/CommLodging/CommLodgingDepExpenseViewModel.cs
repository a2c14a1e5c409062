/*
 * Page for the dependant's separate lodging costs, kept in the draft under
 * ExpenseType.RecCommLodgingTemp as date-range expenses. Both newly added expenses and expenses
 * loaded from the draft get check-in and check-out titles on their range and headers. Update, Next
 * and Back write the list back under that type; Next and Back also record a step, save the draft
 * and navigate, and Next does so only after validation passes.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommLodging {
    public class CommLodgingDepExpenseViewModel : BaseExpenseViewModel<DateRangeExpenseDetailsModel>
    {
        string _comments;

        public string Comments
        {
            get
            {
                return _comments;
            }
            set
            {
                SetProperty(ref _comments, value);
            }
        }

        public CommLodgingDepExpenseViewModel() {
            ExpenseAdded += CommLodgingDepExpenseViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Labels the range of a new expense as check-in and check-out, both on the validation
        /// model and in the headers shown.
        /// </summary>
        void CommLodgingDepExpenseViewModel_ExpenseAdded(object sender, DateRangeExpenseDetailsModel e)
        {
            e.DateRangeExpenseModel.ValidDateRange.StartTitle = TextSource.GetText("TITLE_CHECK_IN");
            e.DateRangeExpenseModel.ValidDateRange.EndTitle = TextSource.GetText("TITLE_CHECK_OUT");

            e.StartHeader = TextSource.GetText("TITLE_CHECK_IN");
            e.EndHeader = TextSource.GetText("TITLE_CHECK_OUT");
        }

        protected override async Task OnLoad()
        {
            await base.OnLoad();

            Title = TextSource.GetText("TITLE_LOGGING_DEPENDANT");
            Instruction = TextSource.GetText("INSTR_PAGE_FOR_ROOM_COST");
        }

        protected override Task OnRefresh()
        {
            // A blocked refresh keeps the in-memory expenses rather than reloading them from the
            // draft.
            if (_blockRefresh)
                return base.OnRefresh();

            var expenses = _parameter.DraftState.GetDateRangeExpenses(ExpenseType.RecCommLodgingTemp);

            RefreshExpenses(expenses);

            // Gives loaded expenses the same check-in and check-out labels that the ExpenseAdded
            // handler gives new ones.
            foreach (var model in expenses)
            {
                model.DateRangeExpenseModel.ValidDateRange.StartTitle = TextSource.GetText("TITLE_CHECK_IN");
                model.DateRangeExpenseModel.ValidDateRange.EndTitle = TextSource.GetText("TITLE_CHECK_OUT");

                model.StartHeader = TextSource.GetText("TITLE_CHECK_IN");
                model.EndHeader = TextSource.GetText("TITLE_CHECK_OUT");
            }

            return base.OnRefresh();
        }

        /// <summary>
        /// Writes the expenses under the temporary lodging type and records no step.
        /// </summary>
        protected override async Task UpdateDraft()
        {
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.RecCommLodgingTemp);
        }

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;
                // base.OnNext sets IsValid; when it is false the draft is neither updated nor
                // saved, and the page stays.
                await base.OnNext();

                if (!IsValid)
                    return;

                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.RecCommLodgingTemp, _pageNodeManager.NextStep);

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

                // Back saves without validating, with the previous step.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.RecCommLodgingTemp, _pageNodeManager.PreviousStep);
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
