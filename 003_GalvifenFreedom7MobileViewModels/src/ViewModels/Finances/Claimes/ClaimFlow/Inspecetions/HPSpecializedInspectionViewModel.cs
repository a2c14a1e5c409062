/*
 * Runs the claim-flow page for specialized inspection expenses, each a date and an amount, held in
 * an HPDraftState taken from the navigation parameter. OnLoad sets the title and instruction.
 * OnRefresh, unless blocked, prepares the move's upload folder, sends uploads to the draft's
 * folder and file category, and loads the stored expenses of this type. Leaving the page writes
 * the expenses with the destination step into the draft, saves it, then navigates through
 * _pageNodeManager; going forward also requires the page to be valid.
 */
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Web.FinanceModels;
using ExpenseType = Galvifen.Freedom7.Web.Finance1Models.ExpenseType;
using System;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Inspecetions
{
    public class HPSpecializedInspectionViewModel : BaseExpenseViewModel<Models.DataModels.ExpenseDetails.HPDateAndAmountExpenseDetailsModel>
    {
        #region Fields

        /// <summary>
        /// Chooses the draft's specialized-inspection list.
        /// </summary>
        private ExpenseType _expenseType = ExpenseType.Specialized;

        #endregion

        #region Constructor

        public HPSpecializedInspectionViewModel() : base()
        {
            // Ensures each expense raised through ExpenseAdded receives the amount label.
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
        /// Casts to HPDraftState, so any other kind of draft state yields null here.
        /// </summary>
        public HPDraftState HPDraftState => this._parameter?.DraftState as HPDraftState;

        #endregion

        #region Methods - Protected

        protected override async Task OnLoad()
        {
            this.Title = TextSource.GetText("INSPECTIONS_SPECIALIZED_TITLE");
            this.Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");
            await base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // A blocked refresh skips folder setup and reloading.
            if (this._blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            // Completes before the folder id and file category are read from the draft below.
            await this.HPDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);

            this.ShowDocumentsRepo = true;
            this.ShowReceiptsRepo = true;
            this.RedirectUploadToDocumentRepo = false;

            // Falls back to the type's default value when the draft has no folder id.
            this.UploadDocumentToFolderId = this.HPDraftState.DocumentFolderId ?? default;
            this.UploadDocumentAsFileCategoryId = this.HPDraftState.DocumentFileCategoryId;

            var expenses = this.HPDraftState?.GetHPDateAndAmountExpenses(this._expenseType);
            this.RefreshExpenses(expenses);

            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // Updates the draft's list without passing a step.
            this.HPDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, this._expenseType);
        }

        protected override async Task OnNext()
        {
            try
            {
                this.IsBusy = true;
                await base.OnNext();
                // Validation is done in base.OnNext; failing it leaves the draft untouched and the
                // page in place.
                if (!this.IsValid)
                    return;

                // Records the next step alongside the expenses, then saves and navigates in that
                // order.
                this.HPDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, this._expenseType, this._pageNodeManager.NextStep);
                await this.SaveDraft();
                await this._pageNodeManager.Next(this, this._parameter, true);
            }
            finally
            {
                // Clears busy whichever way the method ends.
                this.IsBusy = false;
            }
        }

        protected override async Task OnBack()
        {
            try
            {
                this.IsBusy = true;
                this.HPDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, this._expenseType, this._pageNodeManager.PreviousStep);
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
