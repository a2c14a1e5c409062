/*
 * Runs one claim-flow page where the user records dated amounts for pyrite expenses, reading and
 * writing them through the HomeExpensesDraftState carried in the navigation parameter. OnLoad sets
 * the title and instruction text. OnRefresh, unless refreshing is blocked, prepares the upload
 * folder for the current move, points uploads at the draft's folder and file category, and fills
 * the page with stored expenses of this type. Moving forward or back writes the expenses into the
 * draft with the destination step, saves the draft, then navigates through _pageNodeManager.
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
    public class HPPyriteInspectionViewModel : BaseExpenseViewModel<Models.DataModels.ExpenseDetails.HPDateAndAmountExpenseDetailsModel>
    {
        #region Fields

        /// <summary>
        /// Selects which of the draft's date-and-amount expense lists this page reads and writes.
        /// </summary>
        private ExpenseType _expenseType = ExpenseType.Pyrite;

        #endregion

        #region Constructor

        public HPPyriteInspectionViewModel() : base()
        {
            // Hooked here so every expense raised through ExpenseAdded gets its amount label.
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
        /// Null when there is no parameter or its draft state is of another type.
        /// </summary>
        public HomeExpensesDraftState HomeExpensesDraftState => this._parameter?.DraftState as HomeExpensesDraftState;

        #endregion

        #region Methods - Protected

        protected override async Task OnLoad()
        {
            this.Title = TextSource.GetText("INSPECTIONS_PYRITE_TITLE");
            this.Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");
            await base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // When refresh is blocked, only the base refresh runs, so the page keeps its current
            // expenses and upload settings.
            if (this._blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            // Runs before the folder and category are read below, so they reflect the folder
            // prepared for this move.
            await this.HomeExpensesDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);

            this.ShowDocumentsRepo = true;
            this.ShowReceiptsRepo = true;
            this.RedirectUploadToDocumentRepo = false;

            // Falls back to the type's default value when the draft has no folder id.
            this.UploadDocumentToFolderId = this.HomeExpensesDraftState.DocumentFolderId ?? default;
            this.UploadDocumentAsFileCategoryId = this.HomeExpensesDraftState.DocumentFileCategoryId;

            var expenses = this.HomeExpensesDraftState?.GetHPDateAndAmountExpenses(this._expenseType);
            this.RefreshExpenses(expenses);

            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // Writes the expenses without a step, unlike OnNext and OnBack.
            this.HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, this._expenseType);
        }

        protected override async Task OnNext()
        {
            try
            {
                this.IsBusy = true;
                await base.OnNext();
                // Validation happens inside base.OnNext; if it fails, the draft is neither updated
                // nor saved and the page stays.
                if (!this.IsValid)
                    return;

                // Passes the step about to be shown, so the draft saved next records it.
                this.HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, this._expenseType, this._pageNodeManager.NextStep);
                await this.SaveDraft();
                await this._pageNodeManager.Next(this, this._parameter, true);
            }
            finally
            {
                // Clears the busy flag on every exit, including the invalid return and any thrown
                // exception.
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
