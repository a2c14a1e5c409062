/*
 * Edits the wood basement expense list for a claim whose draft can be either an HP or an HS draft
 * state; which one is decided on each refresh. OnRefresh picks the draft, prepares its upload
 * folder and loads expenses of type HpWoodBasement into the base list. OnNext and OnBack write the
 * list back with the next or previous step, save the draft, then navigate. UpdateDraft writes the
 * list back without a step. All three read the _isHomeSale flag that only OnRefresh sets; until
 * OnRefresh runs, the flag keeps its false default and they take the HP branch.
 */
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HS;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Inspecetions
{
    public class HPWoodBasementViewModel : BaseExpenseViewModel<HPDateAndAmountExpenseDetailsModel>
    {
        /// <summary>
        /// True when the draft parameter is not an HPDraftState. It picks which draft state
        /// receives the expenses when they are written back.
        /// </summary>
        bool _isHomeSale = false;
        public override string StartDateTitle => TextSource.GetText("CLAIMS_DATEOFSERVICE");
        public virtual string AmountTitle => TextSource.GetText("CLAIMS_AMOUNTTAXTITLE");
        /// <summary>
        /// Both properties cast the same DraftState with as, so each yields null when the
        /// parameter, its draft, or the draft's type does not match.
        /// </summary>
        public HPDraftState HPDraftState => _parameter?.DraftState as HPDraftState;
        public HSDraftState HSDraftState => _parameter?.DraftState as HSDraftState;

        /// <summary>
        /// Filters the draft's expenses on load and tags them on write-back.
        /// </summary>
        ExpenseType _expenseType = ExpenseType.HpWoodBasement;
        public HPWoodBasementViewModel() : base()
        {
            // Each expense row added to the base list gets its amount label from the handler
            // below.
            ExpenseAdded += ViewModel_ExpenseAdded;
        }

        private void ViewModel_ExpenseAdded(object sender, HPDateAndAmountExpenseDetailsModel item)
        {
            // Reads AmountTitle at the moment the row is added, so a subclass overriding
            // AmountTitle changes the label of every new row.
            item.ExpenseModel.ValidAmount.Label = AmountTitle;
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("TITLE_WOOD_BASEMENT");
            Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");
            await base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // While the base class blocks refresh, the draft is not re-read and the current list
            // is kept; only the base refresh runs.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            // Any draft that is not an HPDraftState is treated as a home sale, including a null
            // one.
            _isHomeSale = (HPDraftState == null);

            if (_isHomeSale)
            {
                // The folder setup is awaited before DocumentFolderId is read, so the upload
                // target is the prepared folder; a null folder id becomes 0.
                await HSDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);
                UploadDocumentToFolderId = HSDraftState.DocumentFolderId ?? 0;
                UploadDocumentAsFileCategoryId = HSDraftState.DocumentFileCategoryId;
            }
            else
            {
                await HPDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);
                UploadDocumentToFolderId = HPDraftState.DocumentFolderId ?? 0;
                UploadDocumentAsFileCategoryId = HPDraftState.DocumentFileCategoryId;
            }

            ShowDocumentsRepo = true;
            ShowReceiptsRepo = true;
            RedirectUploadToDocumentRepo = false;

            // Loads expenses of this type from the chosen draft; a null draft passes null to
            // RefreshExpenses.
            var expensesOfType = _isHomeSale ? HSDraftState?.GetHPDateAndAmountExpenses(_expenseType) : HPDraftState?.GetHPDateAndAmountExpenses(_expenseType);

            RefreshExpenses(expensesOfType);
            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            if (_isHomeSale)
            {
                HSDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, _expenseType);
            }
            else
            {
                HPDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, _expenseType);
            }
        }

        protected async override Task OnNext()
        {
            try
            {
                IsBusy = true;

                // Validation happens in base.OnNext. If it fails, the draft is neither updated nor
                // saved and no navigation happens, but the finally block still clears IsBusy.
                await base.OnNext();

                if (!IsValid)
                    return;

                if (_isHomeSale)
                {
                    // The next step is stored with the expenses, and the draft is saved before
                    // navigating.
                    HSDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, _expenseType, _pageNodeManager.NextStep);
                }
                else
                {
                    HPDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, _expenseType, _pageNodeManager.NextStep);
                }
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
            try
            {
                IsBusy = true;

                // Unlike OnNext, going back skips validation: the list is written with the
                // previous step and saved even if incomplete.
                if (_isHomeSale)
                {
                    HSDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, _expenseType, _pageNodeManager.PreviousStep);
                }
                else
                {
                    HPDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, _expenseType, _pageNodeManager.PreviousStep);
                }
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
