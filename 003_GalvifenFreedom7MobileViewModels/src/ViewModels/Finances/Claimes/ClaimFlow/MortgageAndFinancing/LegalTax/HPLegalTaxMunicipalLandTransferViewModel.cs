/*
 * Drives the page for a single municipal land transfer tax expense in a home purchase claim. On
 * refresh it reads the saved expenses of type hp_MLTT_MUNICIPAL_LAND_TRANSFER_TAX from the HP
 * draft state, and it puts the amount label on each expense added through ExpenseAdded. On
 * leaving, it writes the list back to the draft. OnNext and OnBack each store the list together
 * with the step being moved to, call SaveDraft and then navigate. OnNext stops early when IsValid
 * is false after base.OnNext. The draft state is taken from the navigation parameter, so what this
 * page reads and writes depends on that parameter.
 */
#region Usings

using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using System;
using System.Threading.Tasks;

#endregion

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing.LegalTax
{
    public class HPLegalTaxMunicipalLandTransferViewModel : BaseExpenseViewModel<HPLegalTaxMunicipalLandTransferDetailsModel>
    {

        #region Public Properties

        public override string StartDateTitle => TextSource.GetText("CLAIMS_DATEOFSERVICE");
        public virtual string AmountTitle => TextSource.GetText("VBNTELKDSIWPXXVG");
        /// <summary>
        /// Null when there is no parameter or its draft state is not an HPDraftState; the
        /// null-conditional calls below then do nothing.
        /// </summary>
        public HPDraftState HPDraftState => _parameter?.DraftState as HPDraftState;

        #endregion

        #region Constructors

        public HPLegalTaxMunicipalLandTransferViewModel()
        {
            // The page works only with the expenses it loads or that the base raises ExpenseAdded
            // for; the handler wired next labels each added one.
            CanAddMoreExpenses = false;
            ExpenseAdded += ViewModel_ExpenseAdded;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Casts to the concrete model because ExpenseDetailsModel exposes only BaseExpenseModel;
        /// the details model creates a HPLegalTaxMunicipalLandTransferExpenseModel by default, so
        /// the cast matches unless ExpenseModel has been replaced.
        /// </summary>
        private void ViewModel_ExpenseAdded(object sender, HPLegalTaxMunicipalLandTransferDetailsModel newExpense)
        {
            (newExpense.ExpenseModel as HPLegalTaxMunicipalLandTransferExpenseModel).ValidAmount.Label = AmountTitle;

        }

        #endregion

        #region Protected Methods

        protected override Task OnLoad()
        {
            Title = TextSource.GetText("LEGAL_FEES_MUNICIPAL_LAND_TRANSFER_TITLE");
            Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");
            return base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // When _blockRefresh is set, the expenses already on the page are left as they are and
            // only base.OnRefresh runs.
            if (!_blockRefresh)
            {
                // The folder setup is awaited first, so DocumentFolderId and
                // DocumentFileCategoryId are read only after it has completed for the current move
                // id.
                await HPDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);
                ShowDocumentsRepo = true;
                ShowReceiptsRepo = true;
                RedirectUploadToDocumentRepo = false;

                // setup the expense defaults
                UploadDocumentToFolderId = HPDraftState.DocumentFolderId ?? 0;
                // The folder id above falls back to 0 when the draft has none, e.g.
                // DocumentFolderId null gives UploadDocumentToFolderId 0; the category id is
                // copied unchanged.
                UploadDocumentAsFileCategoryId = HPDraftState.DocumentFileCategoryId;

                
                var savedHPLegalTaxMunicipalLandTransferExpenses = HPDraftState?.GetHPMunicipalLandTransferExpenses(ExpenseType.hp_MLTT_MUNICIPAL_LAND_TRANSFER_TAX);

                RefreshExpenses(savedHPLegalTaxMunicipalLandTransferExpenses);
            }

            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {

            HPDraftState?.UpdateHPMunicipalLandTransferExpenses(Expenses);
        }

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;
                await base.OnNext();
                if (!IsValid)
                    return;

                // The next step is stored with the list before SaveDraft, so the saved draft
                // carries the step being moved to.
                HPDraftState?.UpdateHPMunicipalLandTransferExpenses(Expenses, _pageNodeManager.NextStep);

                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                // Reset in finally so the busy flag clears on the early invalid return and on any
                // exception from saving or navigation.
                IsBusy = false;
            }
        }

        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
                // Going back skips the IsValid check, so the current list is stored with the
                // previous step and saved even when it is incomplete.
                HPDraftState?.UpdateHPMunicipalLandTransferExpenses(Expenses, _pageNodeManager.PreviousStep);
                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        #endregion
    }
}
