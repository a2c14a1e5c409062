/*
 * Runs the claim-flow page for septic-system inspection expenses, a list of dated amounts stored
 * in the HomeExpensesDraftState from the navigation parameter. OnLoad fills in the title and
 * instruction, then calls the base load. OnRefresh, unless blocked, prepares the upload folder for
 * the current move, routes uploads to the draft's folder and file category, and shows the stored
 * expenses of this type. Navigation in either direction first writes the expenses and the
 * destination step into the draft and saves it; forward navigation also requires the page to pass
 * validation.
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
    public class HPSepticSystemInspectionViewModel : BaseExpenseViewModel<Models.DataModels.ExpenseDetails.HPDateAndAmountExpenseDetailsModel>
    {
        #region Fields

        /// <summary>
        /// Chooses the draft's septic-system list for loading and saving.
        /// </summary>
        private ExpenseType _expenseType = ExpenseType.HPSepticSystemInspection;

        #endregion

        #region Constructor

        public HPSepticSystemInspectionViewModel() : base()
        {
            // Subscribed once per instance so every expense raised through ExpenseAdded is
            // labelled.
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
        /// Resolves to null when the draft state is not a HomeExpensesDraftState.
        /// </summary>
        public HomeExpensesDraftState HomeExpensesDraftState => this._parameter?.DraftState as HomeExpensesDraftState;

        #endregion

        #region Methods - Protected

        protected override async Task OnLoad()
        {
            this.Title = TextSource.GetText("INSPECTIONS_SEPTIC_SYSTEM_TITLE");
            this.Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");
            await base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // With refresh blocked, nothing is reloaded; only the base refresh runs.
            if (this._blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            // Awaited first so the folder id and file category read next belong to this move.
            await this.HomeExpensesDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);

            this.ShowDocumentsRepo = true;
            this.ShowReceiptsRepo = true;
            this.RedirectUploadToDocumentRepo = false;

            // The type's default value stands in when no folder id is set.
            this.UploadDocumentToFolderId = this.HomeExpensesDraftState.DocumentFolderId ?? default;
            this.UploadDocumentAsFileCategoryId = this.HomeExpensesDraftState.DocumentFileCategoryId;

            var expenses = this.HomeExpensesDraftState?.GetHPDateAndAmountExpenses(this._expenseType);
            this.RefreshExpenses(expenses);

            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // Saves the current list into the draft, leaving its step unchanged.
            this.HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, this._expenseType);
        }

        protected override async Task OnNext()
        {
            try
            {
                this.IsBusy = true;
                await base.OnNext();
                // An invalid page, as judged during base.OnNext, leaves here without touching the
                // draft.
                if (!this.IsValid)
                    return;

                // The draft is given the next step before it is saved, then the page moves on.
                this.HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, this._expenseType, this._pageNodeManager.NextStep);
                await this.SaveDraft();
                await this._pageNodeManager.Next(this, this._parameter, true);
            }
            finally
            {
                // Resets busy after success, the invalid return, or an exception.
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
