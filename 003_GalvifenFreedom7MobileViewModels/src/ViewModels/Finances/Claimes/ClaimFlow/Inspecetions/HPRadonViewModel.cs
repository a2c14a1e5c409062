/*
 * Runs one claim-flow page for radon expenses, each a date and an amount, kept in the
 * HomeExpensesDraftState that arrives with the navigation parameter. OnLoad sets the page title
 * and instruction. OnRefresh, unless refreshing is blocked, sets up the move's upload folder,
 * directs uploads to the draft's folder and file category, and loads the stored radon expenses.
 * Next and Back both write the expenses into the draft with the target step and save it before
 * navigating; Next stops first if the page is invalid.
 */
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Web.FinanceModels;
using ExpenseType = Galvifen.Freedom7.Web.Finance1Models.ExpenseType;
using System;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Inspecetions
{
    public class HPRadonViewModel : BaseExpenseViewModel<Models.DataModels.ExpenseDetails.HPDateAndAmountExpenseDetailsModel>
    {
        #region Fields

        /// <summary>
        /// Selects the draft's radon list for both loading and saving.
        /// </summary>
        private ExpenseType _expenseType = ExpenseType.Radon;

        #endregion

        #region Constructor

        public HPRadonViewModel() : base()
        {
            // Each expense raised through ExpenseAdded gets the amount label from AmountTitle.
            ExpenseAdded += ViewModel_ExpenseAdded;
        }

        #endregion

        #region Methods - Private

        private void ViewModel_ExpenseAdded(object sender, Models.DataModels.ExpenseDetails.HPDateAndAmountExpenseDetailsModel item)
        {
            item.ExpenseModel.ValidAmount.Label = this.AmountTitle;
        }

        #endregion

        #region Properties

        public override string StartDateTitle => TextSource.GetText("CLAIMS_DATEOFSERVICE");

        public virtual string AmountTitle => TextSource.GetText("CLAIMS_AMOUNTTAXTITLE");

        /// <summary>
        /// Null if the parameter is missing or holds another kind of draft state.
        /// </summary>
        public HomeExpensesDraftState HomeExpensesDraftState => this._parameter?.DraftState as HomeExpensesDraftState;

        #endregion

        #region Methods - Protected

        protected override async Task OnLoad()
        {
            this.Title = TextSource.GetText("TITLE_RODON");
            this.Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");
            await base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // A blocked refresh skips reloading and only runs the base refresh.
            if (this._blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            // Must finish before DocumentFolderId and DocumentFileCategoryId are read below.
            await this.HomeExpensesDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);

            this.ShowDocumentsRepo = true;
            this.ShowReceiptsRepo = true;
            this.RedirectUploadToDocumentRepo = false;

            // Uses the type's default value when the draft has no folder id.
            this.UploadDocumentToFolderId = this.HomeExpensesDraftState.DocumentFolderId ?? default;
            this.UploadDocumentAsFileCategoryId = this.HomeExpensesDraftState.DocumentFileCategoryId;

            var expenses = this.HomeExpensesDraftState?.GetHPDateAndAmountExpenses(this._expenseType);
            this.RefreshExpenses(expenses);

            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // Stores the current expenses in the draft without changing its step.
            this.HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, this._expenseType);
        }

        protected override async Task OnNext()
        {
            try
            {
                this.IsBusy = true;
                await base.OnNext();
                // base.OnNext performs validation; an invalid page returns here without saving or
                // moving.
                if (!this.IsValid)
                    return;

                // The next step is stored with the expenses, so the saved draft records where the
                // user went.
                this.HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, this._expenseType, this._pageNodeManager.NextStep);
                await this.SaveDraft();
                await this._pageNodeManager.Next(this, this._parameter, true);
            }
            finally
            {
                // Runs on every exit path, so the page never stays marked busy.
                this.IsBusy = false;
            }
        }

        protected override async Task OnBack()
        {
            try
            {
                this.IsBusy = true;
                this.HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, this._expenseType, this._pageNodeManager.PreviousStep);
                await this.SaveDraft();
                await this._pageNodeManager.Back(this, this._parameter);
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        #endregion
    }
}
