/*
 * Shows the miscellaneous-expense page, where a yes/no question decides whether the user lists
 * other expenses. Choosing yes seeds one blank expense. OnRefresh reloads the saved other expenses
 * from the draft state and sets the answer to match. OnNext and OnBack write the list into the
 * draft, tagged with the next or previous step, save the draft and then navigate through the page
 * manager.
 */
using System.Threading.Tasks;
using System;
using System.Linq;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense
{
    public class OtherExpenseViewModel : BaseExpenseViewModel<CommentsExpenseDetailsModel>
    {
        public override string EndDateTitle { get => TextSource.GetText("END_DATE_LABEL"); }
        private YesNoModel _otherExpenseToAdd;
        public YesNoModel OtherExpenseToAdd { get => _otherExpenseToAdd; set => SetProperty(ref _otherExpenseToAdd, value); }

        private string _ask;
        public string AskHeader { get => _ask; set => SetProperty(ref _ask, value);  }

        public OtherExpenseViewModel() : base()
        {
            OtherExpenseToAdd = new YesNoModel();
            OtherExpenseToAdd.YesSelected += OtherExpenseToAdd_YesSelected;
            // Starts valid; OnNext checks IsValid again only after the base validation that runs
            // when Yes is chosen.
            IsValid = true;
        }

        /// <summary>
        /// Adds a blank expense only when the list is empty, so choosing Yes again does not
        /// duplicate it. The new item gets the same handlers and date titles that OnRefresh gives
        /// to loaded expenses.
        /// </summary>
        private void OtherExpenseToAdd_YesSelected(object sender, EventArgs e)
        {
            if (!Expenses.Any())
            {
                var commentsExpenseDetailsModel = new CommentsExpenseDetailsModel();
                commentsExpenseDetailsModel.ExpenseReceiptModel.AttachReceiptClicked += ExpenseReceiptModel_AttachReceiptClicked;
                commentsExpenseDetailsModel.OnHeightChanged += OnExpenseHeightChanged;
                commentsExpenseDetailsModel.ExpenseModel.ValidDateRange.StartTitle = StartDateTitle;
                commentsExpenseDetailsModel.ExpenseModel.ValidDateRange.EndTitle = EndDateTitle;
                Expenses.Add(commentsExpenseDetailsModel);
            }
        }
        protected override async Task OnLoad()
        {
            await base.OnLoad();
            Title = TextSource.GetText("MISCELLANEOUS_EXPENSE_TITLE");
            Instruction = TextSource.GetText("INSTR_WE_UNABLE");
            AskHeader = TextSource.GetText("CLAIMS_OTHEREXPENSESLABEL");
            SecondaryInstruction = TextSource.GetText("INSTR_INCURED_EXPENSE");
        }

        protected override Task OnRefresh()
        {
            // While refresh is blocked, the on-screen list is kept and nothing is reloaded from
            // the draft.
            if(_blockRefresh)
            {
                return base.OnRefresh();
            }

            var expenses = _parameter.DraftState.GetOtherExpenses();
            
            // The list is replaced only when the draft holds expenses; otherwise the existing
            // items stay.
            if(expenses.Any())
            {
                Expenses.Clear();
                foreach(var expense in expenses)
                {
                    // Loaded expenses are wired to this view model's handlers, and their receipt
                    // error messages are emptied.
                    expense.ExpenseReceiptModel.AttachReceiptClicked += ExpenseReceiptModel_AttachReceiptClicked;
                    expense.ExpenseReceiptModel.ErrorMessage = string.Empty;
                    expense.OnHeightChanged += OnExpenseHeightChanged;
                    expense.ExpenseModel.ValidDateRange.StartTitle = StartDateTitle;
                    expense.ExpenseModel.ValidDateRange.EndTitle = EndDateTitle;

                    Expenses.Add(expense);
                }
            }

            // Sets the yes/no answer from whether the draft had any other expenses.
            if (expenses.Any())
                OtherExpenseToAdd.YesSelectedCommand.Execute();
            else
                OtherExpenseToAdd.NoSelectedCommand.Execute();

            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.other);
        }

        protected override async Task OnNext()
        {
            // Validation applies only when Yes is chosen. With No the list is emptied, so the
            // draft stores no other expenses.
            if (OtherExpenseToAdd.IsYesSelected)
            {
                await base.OnNext();
                if (!IsValid)
                    return;
            }

            if(!OtherExpenseToAdd.IsYesSelected)
            {
                Expenses.Clear();
            }

            try
            {
                IsBusy = true;

                // The draft is updated before saving and saved before navigating, so the saved
                // draft carries NextStep.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.other, _pageNodeManager.NextStep);

                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Going back skips validation, but still empties the list when No is chosen and saves with
        /// the previous step.
        /// </summary>
        protected override async Task OnBack()
        {
            if (!OtherExpenseToAdd.IsYesSelected)
            {
                Expenses.Clear();
            }

            try
            {
                IsBusy = true;

                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.other, _pageNodeManager.PreviousStep);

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
