/*
 * Drives the expense-entry page for HVAC cleaning costs in a home-expenses claim draft. Each
 * refresh prepares the upload folder and loads the draft's date-and-amount expenses of this one
 * type into Expenses. Next and Back write those expenses back to the draft with the target step,
 * save the draft, then navigate through the page node manager.
 */
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using System.ComponentModel.DataAnnotations;
using Galvifen.Freedom7.Mobile.Services;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using MvvmCross.Plugin.Messenger;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Inspecetions
{
    public class HPHVACViewModel : BaseExpenseViewModel<HPDateAndAmountExpenseDetailsModel>
    {
        public override string StartDateTitle => TextSource.GetText("CLAIMS_DATEOFSERVICE");
       
        public virtual string AmountTitle => TextSource.GetText("CLAIMS_AMOUNTTAXTITLE");


        /// <summary>
        /// Null when the navigation parameter or its draft state is missing, or when the draft
        /// state is not a HomeExpensesDraftState; the ?. calls below then skip the draft update.
        /// </summary>
        public HomeExpensesDraftState HomeExpensesDraftState => _parameter
            ?.DraftState as HomeExpensesDraftState;

        /// <summary>
        /// The only expense type this page reads from and writes to the draft; every get and update
        /// below passes it.
        /// </summary>
        private ExpenseType _expenseType = ExpenseType.HVAC_Cleaning;


        public HPHVACViewModel() : base()
        {
            this.ExpenseAdded += ViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Runs for each expense added to the list, so every entry's amount field gets the same
        /// tax-inclusive amount label.
        /// </summary>
        private void ViewModel_ExpenseAdded(object sender, HPDateAndAmountExpenseDetailsModel item)
        {
            
            item.ExpenseModel.ValidAmount.Label = AmountTitle;
        }

        protected override async Task OnLoad()
        {
            Title = "HVAC";
            Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");
            await base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // When _blockRefresh is set, only the base refresh runs. Upload setup and reloading
            // from the draft are skipped, so the current Expenses stay as they are.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            // Awaited before the folder and category ids are read from the draft below.
            await HomeExpensesDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);

            ShowDocumentsRepo = true;
            ShowReceiptsRepo = true;

            RedirectUploadToDocumentRepo = false;
            // Falls back to 0 when the draft has no document folder id.
            UploadDocumentToFolderId = HomeExpensesDraftState.DocumentFolderId ?? 0;
            UploadDocumentAsFileCategoryId = HomeExpensesDraftState.DocumentFileCategoryId;

            var data = HomeExpensesDraftState
                        ?.GetHPDateAndAmountExpenses(_expenseType);

            RefreshExpenses(data);

            await base.OnRefresh();
        }

        /// <summary>
        /// Writes the current expenses to the draft without a step, unlike OnNext and OnBack.
        /// </summary>
        protected override async Task UpdateDraft()
        {
            HomeExpensesDraftState
              ?.UpdateHPDateAndAmountExpenses(this.Expenses, this._expenseType);
        }


        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;
                await base.OnNext();
                // Invalid input stops here: the draft is neither updated nor saved, and the page
                // does not move.
                if (!IsValid)
                {
                    return;
                }

                // The draft is updated with the next step, then saved, then the page navigates, so
                // the stored draft already points to the page the user lands on.
                HomeExpensesDraftState
                    ?.UpdateHPDateAndAmountExpenses(this.Expenses, this._expenseType, _pageNodeManager.NextStep);

                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                // Clears the busy flag on every path, including the early return and any
                // exception.
                IsBusy = false;
            }
        }

        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;

                // Back skips validation, so incomplete entries are still written and saved.
                HomeExpensesDraftState
                    ?.UpdateHPDateAndAmountExpenses(this.Expenses, this._expenseType, _pageNodeManager.PreviousStep);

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
