/*
 * Runs the claim-flow page for survey-certificate location expenses, dated amounts stored in the
 * HomeExpensesDraftState from the navigation parameter. Unlike the plain pages, it also sets a
 * receipt attach message on each expense when the draft is an HPDraftState, both for expenses
 * raised through ExpenseAdded and for stored ones loaded on refresh. OnRefresh, unless blocked,
 * prepares the move's upload folder and upload targets before loading. Next and Back write the
 * expenses with the destination step into the draft, save it and navigate; Next first needs the
 * page to be valid.
 */
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HS;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Web.FinanceModels;
using ExpenseType = Galvifen.Freedom7.Web.Finance1Models.ExpenseType;
using System;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Inspecetions
{
    public class HPSurveyCertificateLocationViewModel : BaseExpenseViewModel<Models.DataModels.ExpenseDetails.HPDateAndAmountExpenseDetailsModel>
    {
        #region Fields

        /// <summary>
        /// Chooses the draft's survey-location list for loading and saving.
        /// </summary>
        private ExpenseType _expenseType = ExpenseType.SurveyLocation;

        #endregion

        #region Constructor

        public HPSurveyCertificateLocationViewModel() : base()
        {
            // Wires labelling of expenses raised through ExpenseAdded.
            ExpenseAdded += ViewModel_ExpenseAdded;
        }

        #endregion

        #region Methods - Private

        private void ViewModel_ExpenseAdded(object sender, Models.DataModels.ExpenseDetails.HPDateAndAmountExpenseDetailsModel item)
        {
            // The amount label is always set; the receipt message only for an HP draft, so other
            // drafts keep the model's own message.
            item.ExpenseModel.ValidAmount.Label = this.AmountTitle;
            if (this.IsHPDraftState)
                item.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("SERVEY_CERTIFICATE_LOCATION_RECEIPTS");
        }

        #endregion

        #region Properties

        public override string StartDateTitle => TextSource.GetText("CLAIMS_DATEOFSERVICE");

        public virtual string AmountTitle => TextSource.GetText("CLAIMS_AMOUNTTAXTITLE");

        /// <summary>
        /// Null when the parameter is missing or its draft state is another type.
        /// </summary>
        public HomeExpensesDraftState HomeExpensesDraftState => this._parameter?.DraftState as HomeExpensesDraftState;

        /// <summary>
        /// True only when the draft state is the HP subtype; this drives the receipt message.
        /// </summary>
        public bool IsHPDraftState => HomeExpensesDraftState is HPDraftState;

        public bool IsHSDraftState => HomeExpensesDraftState is HSDraftState;

        #endregion

        #region Methods - Protected

        protected override async Task OnLoad()
        {
            this.Title = TextSource.GetText("INSPECTIONS_SURVEY_LOCATION_TITLE");
            this.Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");
            await base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // A blocked refresh skips reloading and relabelling, only running the base refresh.
            if (this._blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            // Awaited before reading the folder id and file category so both match this move.
            await this.HomeExpensesDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);

            this.ShowDocumentsRepo = true;
            this.ShowReceiptsRepo = true;
            this.RedirectUploadToDocumentRepo = false;

            // Uses the type's default value when the draft has no folder id.
            this.UploadDocumentToFolderId = this.HomeExpensesDraftState.DocumentFolderId ?? default;
            this.UploadDocumentAsFileCategoryId = this.HomeExpensesDraftState.DocumentFileCategoryId;

            var expenses = this.HomeExpensesDraftState?.GetHPDateAndAmountExpenses(this._expenseType);
            // Stored expenses get the same labels as in the ExpenseAdded handler before they reach
            // RefreshExpenses.
            foreach (var item in expenses)
            {
                item.ExpenseModel.ValidAmount.Label = this.AmountTitle;
                if (this.IsHPDraftState)
                    item.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("SERVEY_CERTIFICATE_LOCATION_RECEIPTS");
            }
            this.RefreshExpenses(expenses);

            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // Writes the list into the draft without a step.
            this.HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, this._expenseType);
        }

        protected override async Task OnNext()
        {
            try
            {
                this.IsBusy = true;
                await base.OnNext();
                // base.OnNext validates; on failure the method returns before updating or saving
                // the draft.
                if (!this.IsValid)
                    return;

                // Stores the next step with the expenses so the saved draft records it.
                this.HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, this._expenseType, this._pageNodeManager.NextStep);
                await this.SaveDraft();
                await this._pageNodeManager.Next(this, this._parameter, true);
            }
            finally
            {
                // Resets busy on every exit.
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
