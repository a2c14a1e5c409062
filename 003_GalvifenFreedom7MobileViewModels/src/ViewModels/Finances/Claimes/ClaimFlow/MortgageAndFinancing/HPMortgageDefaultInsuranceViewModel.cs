/*
 * Drives the mortgage default insurance step of a home purchase claim, using the HPDraftState
 * carried in the navigation parameter. OnRefresh points uploads at the draft's document folder,
 * labels the draft's default insurance expenses for amount, location and financial institution,
 * adds a receipt message and hands them to RefreshExpenses. OnNext validates, copies Expenses into
 * the draft with the next step, saves and navigates. OnBack does the same with the previous step
 * but without validation.
 */
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing
{
    public class HPMortgageDefaultInsuranceViewModel : BaseExpenseViewModel<Models.DataModels.ExpenseDetails.HPMortgageDefaultInsuranceExpenseDetailsModel>
    {
        public virtual string AmountTitle => TextSource.GetText("CLAIMS_AMOUNTTAXTITLE");
        public override string StartDateTitle => TextSource.GetText("CLAIMS_DATEOFSERVICE");
        public override string LocationTitle => TextSource.GetText("LOCATION_SERVICE_PROVIDER");
        public virtual string FinancialNameTitle => TextSource.GetText("HOMEPURCHASE_FINANCIALINT");

        /// <summary>
        /// Null when the parameter or its draft state is missing, or when the draft state is not an
        /// HPDraftState.
        /// </summary>
        public HPDraftState HPDraftState => _parameter?.DraftState as HPDraftState;

        public HPMortgageDefaultInsuranceViewModel()
        {
            // Set only here, since OnRefresh does not change it for this page.
            CanAddMoreExpenses = false;
            ExpenseAdded += ViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Labels an expense added on the page the same way OnRefresh labels those loaded from the
        /// draft.
        /// </summary>
        void ViewModel_ExpenseAdded(object sender, Models.DataModels.ExpenseDetails.HPMortgageDefaultInsuranceExpenseDetailsModel item)
        {

            var expenseModel = item.HPMortgageDefaultInsuranceExpenseModel;
            expenseModel.ValidAmount.Label = AmountTitle;
            expenseModel.ValidLocation.Label = LocationTitle;
            expenseModel.ValidFinancialInstitution.Label = FinancialNameTitle;
            item.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("MORTGAGE_DEFAULT_INSUEANCE_RECEIPTS");
        }
        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("MORTGAGE_FINANCING_DEFAULT_INSURANCE_TITLE");
            Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");
            await base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // A blocked refresh keeps the current Expenses and runs only the base refresh.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }
            // The folder is set up first because DocumentFolderId and DocumentFileCategoryId are
            // read right after, and a missing folder id becomes 0.
            await HPDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);
            ShowDocumentsRepo = true;
            ShowReceiptsRepo = true;
            RedirectUploadToDocumentRepo = false;
            UploadDocumentToFolderId = HPDraftState.DocumentFolderId ?? 0;
            UploadDocumentAsFileCategoryId = HPDraftState.DocumentFileCategoryId;
            // Each loaded expense gets its labels and receipt message before RefreshExpenses,
            // matching what the ExpenseAdded handler gives new ones.
            var models = HPDraftState?.GetHPMortgageDefaultInsuranceExpenses();
            foreach (var item in models)
            {
                var expenseModel = item.HPMortgageDefaultInsuranceExpenseModel;
                expenseModel.ValidAmount.Label = AmountTitle;
                expenseModel.ValidLocation.Label = LocationTitle;
                expenseModel.ValidFinancialInstitution.Label = FinancialNameTitle;
                item.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("MORTGAGE_DEFAULT_INSUEANCE_RECEIPTS");
            }
            RefreshExpenses(models);



            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // Stores Expenses in the draft with no step, whereas the navigation handlers pass one.
            HPDraftState?.UpdateHPMortgageDefaultInsuranceExpenses(Expenses);
        }

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;

                await base.OnNext();

                // Returns before touching the draft when the page is invalid, and IsBusy is still
                // cleared in finally.
                if (!IsValid)
                {
                    return;
                }

                // The draft is updated before SaveDraft, so the saved copy holds the edits and the
                // next step.
                HPDraftState?.UpdateHPMortgageDefaultInsuranceExpenses(Expenses, _pageNodeManager.NextStep);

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

                // There is no validation on the way back, so entries are saved as they stand, with
                // the previous step.
                HPDraftState?.UpdateHPMortgageDefaultInsuranceExpenses(Expenses, _pageNodeManager.PreviousStep);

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
