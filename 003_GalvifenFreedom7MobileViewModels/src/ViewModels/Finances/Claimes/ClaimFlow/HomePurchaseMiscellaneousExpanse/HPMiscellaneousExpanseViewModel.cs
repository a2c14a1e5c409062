/*
 * Drives the home-purchase claim page where the user says whether there are other miscellaneous
 * expenses and, if so, enters them. On refresh it reads saved expenses of the
 * QACOReviewOtherExpenses_PurchHome type from the HomeExpensesDraftState, wires them to receipt
 * and height events, and uses them to preselect Yes or No. Choosing Yes with an empty list adds
 * one blank expense. Next and Back both clear the list when No is chosen, write it to the draft
 * state with the target step, save the draft and then navigate. Next validates first, but only
 * when Yes is selected.
 */
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross.Navigation;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomePurchaseMiscellaneousExpanse
{

    #region New implementation

    public class HPMiscellaneousExpanseViewModel : BaseExpenseViewModel<CommentsExpenseDetailsModel>
    {
        private YesNoModel _otherExpenseToAdd;
        private string _ask;

        public override string StartDateTitle => TextSource.GetText("CLAIMS_DATEOFSERVICE");
        public string AmountTitle => TextSource.GetText("CLAIMS_AMOUNTTAXTITLE");
        public override string LocationTitle => TextSource.GetText("CLAIMS_LOCATIONTITLE");
        public HomeExpensesDraftState HomeExpensesDraftState
        {
            // This is null when there is no parameter, no draft state, or a draft state of another
            // type.
            get { return _parameter?.DraftState as HomeExpensesDraftState; }
        }

        public HPMiscellaneousExpanseViewModel()
        {
            OtherExpenseToAdd = new YesNoModel();
            OtherExpenseToAdd.YesSelected += OtherExpenseToAdd_YesSelected;
            IsValid = true;
        }
        public YesNoModel OtherExpenseToAdd
        {
            get { return _otherExpenseToAdd; }
            set { SetProperty(ref _otherExpenseToAdd, value); }
        }
        public string AskHeader
        {
            get { return _ask; }
            set { SetProperty(ref _ask, value); }
        }

        private void OtherExpenseToAdd_YesSelected(object sender, System.EventArgs e)
        {
	        // Only an empty list gets a blank entry, so choosing Yes again never adds a second
	        // one. The new entry gets the same event and title wiring that loaded expenses get in
	        // OnRefresh.
	        if (!this.Expenses.Any())
            {
                var expense1 = new CommentsExpenseDetailsModel();
                expense1.ExpenseReceiptModel.AttachReceiptClicked += ExpenseReceiptModel_AttachReceiptClicked;
                expense1.OnHeightChanged += OnExpenseHeightChanged;
                expense1.ExpenseModel.ValidDateRange.StartTitle = StartDateTitle;
                expense1.ExpenseModel.ValidDateRange.EndTitle = EndDateTitle;

                Expenses.Add(expense1);
            }
        }

        protected override Task OnLoad()
        {
            Title = TextSource.GetText("MISCELLANEOUS_EXPENSE_TITLE");
            Instruction = TextSource.GetText("CLAIMS_OTHEREXPENSESSUBTITLE");
            SecondaryInstruction = TextSource.GetText("INSTR_INCURED_EXPENSE");
            AskHeader = TextSource.GetText("CLAIMS_OTHEREXPENSESLABEL");
            return base.OnLoad();
        }

        protected override async Task OnRefresh()
        {

            // While refresh is blocked, the draft is not reread and the expenses already on screen
            // are kept.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            // This is awaited first because the folder and file category ids read below come from
            // this setup. A missing folder id becomes 0.
            await HomeExpensesDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);

            ShowDocumentsRepo = true;
            ShowReceiptsRepo = true;
            RedirectUploadToDocumentRepo = false;
            UploadDocumentToFolderId = HomeExpensesDraftState.DocumentFolderId ?? 0;
            UploadDocumentAsFileCategoryId = HomeExpensesDraftState.DocumentFileCategoryId;

            var expenses = HomeExpensesDraftState.GetOtherExpenses(ExpenseType.QACOReviewOtherExpenses_PurchHome);

            if (expenses.Any())
            {
                // The list is replaced only when the draft holds expenses. An empty result leaves
                // the current list as it is.
                Expenses.Clear();

                foreach (var expense in expenses)
                {
                    expense.ExpenseReceiptModel.AttachReceiptClicked += ExpenseReceiptModel_AttachReceiptClicked;
                    // Clears any receipt error left over from an earlier visit.
                    expense.ExpenseReceiptModel.ErrorMessage = string.Empty;

                    expense.OnHeightChanged += OnExpenseHeightChanged;
                    expense.ExpenseModel.ValidDateRange.StartTitle = StartDateTitle;
                    expense.ExpenseModel.ValidDateRange.EndTitle = EndDateTitle;

                    Expenses.Add(expense);
                }
            }

            // Saved expenses mean the answer was Yes, and no saved expenses mean No.
            if (expenses.Any())
            {
                OtherExpenseToAdd.YesSelectedCommand.Execute();
            }
            else
            {
                OtherExpenseToAdd.NoSelectedCommand.Execute();
            }

            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            HomeExpensesDraftState.UpdateExpenses(Expenses,
                ExpenseType.QACOReviewOtherExpenses_PurchHome,
                updateNextStep: true);
        }

        protected override async Task OnNext()
        {
            // Validation only runs for a Yes answer. If the base step leaves IsValid false,
            // nothing is saved and the page stays.
            if (OtherExpenseToAdd.IsYesSelected)
            {
                await base.OnNext();
                if (!IsValid)
                {
                    return;
                }
            }

            // A No answer discards any entered expenses, so an empty list is stored for this
            // expense type.
            if (!OtherExpenseToAdd.IsYesSelected)
            {
                Expenses.Clear();
            }

            try
            {
                IsBusy = true;

                // The list and the next step go into the draft state before SaveDraft so the saved
                // draft holds them. IsBusy is reset in finally even if saving or navigation
                // throws.
                HomeExpensesDraftState.UpdateExpenses(Expenses,
                ExpenseType.QACOReviewOtherExpenses_PurchHome,
                _pageNodeManager.NextStep,
                updateNextStep: true);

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
            // Going back skips validation, so unfinished entries are still written to the draft.
            if (!OtherExpenseToAdd.IsYesSelected)
            {
                Expenses.Clear();
            }

            try
            {
                IsBusy = true;

                HomeExpensesDraftState.UpdateExpenses(Expenses,
                ExpenseType.QACOReviewOtherExpenses_PurchHome,
                _pageNodeManager.PreviousStep,
                updateNextStep: true);

                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }

        }
    }

    #endregion

}
