/*
 * Runs the claim-flow page for termite inspection expenses, each a date and an amount, stored in
 * the HomeExpensesDraftState from the navigation parameter. OnLoad sets a fixed title and the
 * instruction text. OnRefresh, unless blocked, prepares the upload folder for the current move,
 * sets upload targets from the draft and loads the stored termite expenses. Both Next and Back
 * save the expenses and destination step into the draft before navigating, and Next also stops if
 * the page fails validation.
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
    public class HPTermiteInspectionViewModel : BaseExpenseViewModel<Models.DataModels.ExpenseDetails.HPDateAndAmountExpenseDetailsModel>
    {
        #region Fields

        /// <summary>
        /// Chooses the draft's termite list.
        /// </summary>
        private ExpenseType _expenseType = ExpenseType.Termite;

        #endregion

        #region Constructor

        public HPTermiteInspectionViewModel() : base()
        {
            // Every expense raised through ExpenseAdded is labelled with AmountTitle.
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
        /// Null when no matching draft state is present.
        /// </summary>
        public HomeExpensesDraftState HomeExpensesDraftState => this._parameter?.DraftState as HomeExpensesDraftState;

        #endregion

        #region Methods - Protected

        protected override async Task OnLoad()
        {
            // The title is a literal, not looked up through TextSource like the instruction.
            this.Title = "Termite Inspection";
            this.Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");
            await base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // Blocked refresh skips folder setup and reloading.
            if (this._blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            // Completes before folder id and file category are read below.
            await this.HomeExpensesDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);

            this.ShowDocumentsRepo = true;
            this.ShowReceiptsRepo = true;
            this.RedirectUploadToDocumentRepo = false;

            // The type's default value replaces a missing folder id.
            this.UploadDocumentToFolderId = this.HomeExpensesDraftState.DocumentFolderId ?? default;
            this.UploadDocumentAsFileCategoryId = this.HomeExpensesDraftState.DocumentFileCategoryId;

            var expenses = this.HomeExpensesDraftState?.GetHPDateAndAmountExpenses(this._expenseType);
            this.RefreshExpenses(expenses);

            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // Updates the draft's list, leaving its step as is.
            this.HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, this._expenseType);
        }

        protected override async Task OnNext()
        {
            try
            {
                this.IsBusy = true;
                await base.OnNext();
                // Validation runs in base.OnNext; an invalid page keeps the draft unchanged and
                // does not move.
                if (!this.IsValid)
                    return;

                // Next step is recorded first, then the draft is saved, then navigation happens.
                this.HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, this._expenseType, this._pageNodeManager.NextStep);
                await this.SaveDraft();
                await this._pageNodeManager.Next(this, this._parameter, true);
            }
            finally
            {
                // Clears busy even after an exception or the invalid return.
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
