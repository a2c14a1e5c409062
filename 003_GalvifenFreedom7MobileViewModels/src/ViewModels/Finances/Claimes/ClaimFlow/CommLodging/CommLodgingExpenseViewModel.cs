/*
 * Page for the commercial lodging room costs, held in the draft under ExpenseType.RecCommLodging
 * as date-range expenses with check-in and check-out labels. OnLoad sets the title, the
 * instruction and the optional-comments header. Refresh reloads the expenses from the draft and
 * labels each one. Update, Next and Back write the list back under that type, and Next does so
 * only after validation passes. Next and Back also record a step, save the draft and navigate.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommLodging {
    public class CommLodgingExpenseViewModel : BaseExpenseViewModel<DateRangeExpenseDetailsModel>
    {
        private string _commentsHeader;
        public string CommentsHeader
        {
            get
            {
                return _commentsHeader;
            }
            set
            {
                SetProperty(ref _commentsHeader, value);
            }
        }

        private string _comments;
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

        public CommLodgingExpenseViewModel() {
            ExpenseAdded += CommLodgingExpenseViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Gives a new expense the same check-in and check-out labels that OnRefresh gives loaded
        /// ones, on both the range validator and the headers.
        /// </summary>
        void CommLodgingExpenseViewModel_ExpenseAdded(object sender, DateRangeExpenseDetailsModel e)
        {
            e.DateRangeExpenseModel.ValidDateRange.StartTitle = TextSource.GetText("TITLE_CHECK_IN");
            e.DateRangeExpenseModel.ValidDateRange.EndTitle = TextSource.GetText("TITLE_CHECK_OUT");

            e.StartHeader = TextSource.GetText("TITLE_CHECK_IN");
            e.EndHeader = TextSource.GetText("TITLE_CHECK_OUT");
        }

        protected override async Task OnLoad()
        {
            await base.OnLoad();

            Title = TextSource.GetText("TITLE_LOGGIN_NUMBER");
            Instruction = TextSource.GetText("INSTR_PAGE_ANY_ROOM_EXPENSES");
            // Header text only; the Comments value itself is not written to the draft in these
            // methods.
            CommentsHeader = TextSource.GetText("CLAIMS_COMMENTSOPTIONAL");
        }

        protected override Task OnRefresh()
        {
            // A blocked refresh keeps the current expenses instead of reloading them from the
            // draft.
            if (_blockRefresh)
                return base.OnRefresh();

            // Null-conditional access makes this null when the parameter or draft state is
            // missing, and that value goes straight to RefreshExpenses.
            var expenses = _parameter?.DraftState?.GetDateRangeExpenses(ExpenseType.RecCommLodging);

            RefreshExpenses(expenses);

            foreach (var model in expenses)
            {
                model.DateRangeExpenseModel.ValidDateRange.StartTitle = TextSource.GetText("TITLE_CHECK_IN");
                model.DateRangeExpenseModel.ValidDateRange.EndTitle = TextSource.GetText("TITLE_CHECK_OUT");

                model.StartHeader = TextSource.GetText("TITLE_CHECK_IN");
                model.EndHeader = TextSource.GetText("TITLE_CHECK_OUT");
            }

            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // Does nothing if the parameter or draft state is null; no step is recorded.
            _parameter?.DraftState?.UpdateExpenses(Expenses, ExpenseType.RecCommLodging);
        }

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;
                // Validation in base.OnNext decides whether the draft is updated, saved and the
                // next page shown.
                await base.OnNext();

                if (!IsValid)
                    return;

                // The next step is stored with the expenses before SaveDraft, so the saved draft
                // holds both.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.RecCommLodging, _pageNodeManager.NextStep);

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

                // Back stores unvalidated expenses with the previous step, then saves and
                // navigates back.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.RecCommLodging, _pageNodeManager.PreviousStep);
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
