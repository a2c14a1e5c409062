/*
 * Edits the wood energy technology expense list on a HomeExpensesDraftState taken from the
 * navigation parameter. OnRefresh prepares the draft's upload folder, points document uploads at
 * it and loads expenses of type HpWoodEnergyTechnology into the base list. UpdateDraft, OnNext and
 * OnBack write the list back to the same draft; the last two attach the next or previous flow
 * step, save the draft, then navigate.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Inspecetions
{
    public class HPWoodEnergyTechnologyTransferViewModel : BaseExpenseViewModel<HPDateAndAmountExpenseDetailsModel>
    {
        public override string StartDateTitle => TextSource.GetText("CLAIMS_DATEOFSERVICE");
        public virtual string AmountTitle => TextSource.GetText("CLAIMS_AMOUNTTAXTITLE");
        /// <summary>
        /// Null when the parameter, its draft, or the draft's type does not match.
        /// </summary>
        public HomeExpensesDraftState HomeExpensesDraftState => _parameter?.DraftState as HomeExpensesDraftState;

        /// <summary>
        /// Filters the draft's expenses on load and tags them on write-back.
        /// </summary>
        ExpenseType _expenseType = ExpenseType.HpWoodEnergyTechnology;
        public HPWoodEnergyTechnologyTransferViewModel() : base()
        {
            // Each expense row added to the base list gets its amount label set from AmountTitle.
            ExpenseAdded += ViewModel_ExpenseAdded;
        }

        private void ViewModel_ExpenseAdded(object sender, HPDateAndAmountExpenseDetailsModel item)
        {
            item.ExpenseModel.ValidAmount.Label = AmountTitle;
        }

        protected override Task OnLoad()
        {
            Title = TextSource.GetText("INSPECTIONS_WOOD_ENERGY_TITLE");
            Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");
            // The title and instruction are set before the base load runs; its task is returned
            // without awaiting.
            return base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // While the base class blocks refresh, the draft is not re-read and only the base
            // refresh runs.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            // The folder setup is awaited before DocumentFolderId is read below; a null folder id
            // becomes 0.
            await HomeExpensesDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);

            ShowDocumentsRepo = true;
            ShowReceiptsRepo = true;
            RedirectUploadToDocumentRepo = false;
            UploadDocumentToFolderId = HomeExpensesDraftState.DocumentFolderId ?? 0;
            UploadDocumentAsFileCategoryId = HomeExpensesDraftState.DocumentFileCategoryId;

            // A null draft passes null to RefreshExpenses.
            var expensesOfType = HomeExpensesDraftState?.GetHPDateAndAmountExpenses(_expenseType);

            RefreshExpenses(expensesOfType);
            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, _expenseType);
        }

        protected async override Task OnNext()
        {
            try
            {
                IsBusy = true;

                // Validation happens in base.OnNext. If it fails, nothing is written or saved and
                // no navigation happens; finally still clears IsBusy.
                await base.OnNext();

                if (!IsValid)
                    return;

                // The next step is stored with the expenses so the saved draft records where the
                // flow continues.
                HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, _expenseType, _pageNodeManager.NextStep);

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
                // Going back skips validation: the current list is written with the previous step
                // and saved as is.
                HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(this.Expenses, _expenseType,
                    _pageNodeManager.PreviousStep);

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
