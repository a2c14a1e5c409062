/*
 * Drives the claim step that records a home equity assistance expense. Expense rows come from the
 * home-expenses draft state carried in the navigation parameter. OnRefresh reads those rows and
 * labels them. It also prefills the rows on screen with the draft's creation date and with the
 * purchase and sale prices from the move profile, then passes the draft's rows to RefreshExpenses.
 * Rows added later get the same labels through the ExpenseAdded handler. OnNext and OnBack write
 * the rows back to the draft state, save the draft and only then move to the adjacent step, while
 * UpdateDraft writes them without navigating.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HS;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing
{
    public class HSHomeEquityAssistanceViewModel : BaseExpenseViewModel<HSHomeEquityAssistanceExpenseDetailsModel>
    {
        private IClaimService _claimService;
        /// <summary>
        /// Resolved from the MvvmCross container on first read and cached in _claimService for
        /// later reads.
        /// </summary>
        public IClaimService ClaimService
        {
            get
            {
                if (_claimService == null)
                    _claimService = Mvx.IoCProvider.Resolve<IClaimService>();
                return _claimService;
            }
        }

        /// <summary>
        /// Expression-bodied, so the container is asked again on every access instead of the
        /// instance being kept.
        /// </summary>
        protected IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();
        /// <summary>
        /// Fetched on the first refresh that has a current move and reused on every later refresh
        /// of this instance.
        /// </summary>
        protected Services.DTO.MoveProfile.MoveProfile _moveProfile;
        public override string StartDateTitle => TextSource.GetText("CLAIMS_DATEOFSERVICE");
        public virtual string AmountTitle => TextSource.GetText("PRA_ORIGINALPRICE");
        public virtual string FeeTitle => TextSource.GetText("SALE_PRICE_AT_ORIGIN");
        private ExpenseType _expenseType = ExpenseType.HS_HOME_EQUITY_ASSISTANCE;

        /// <summary>
        /// Null when there is no parameter or its draft state is another type; OnRefresh
        /// dereferences it directly in several places, so this page expects a
        /// HomeExpensesDraftState.
        /// </summary>
        public HomeExpensesDraftState HomeExpensesDraftState => _parameter?.DraftState as HomeExpensesDraftState;
        public bool IsHPDraftState => HomeExpensesDraftState is HPDraftState;

        public bool IsHSDraftState => HomeExpensesDraftState is HSDraftState;

        public HSHomeEquityAssistanceViewModel()
        {
            // Subscribed once per instance so every row added through the base class gets the same
            // labels that OnRefresh gives to rows read from the draft.
            ExpenseAdded += new System.EventHandler<HSHomeEquityAssistanceExpenseDetailsModel>(ViewModel_ExpenseAdded);
        }

        private void ViewModel_ExpenseAdded(object sender, HSHomeEquityAssistanceExpenseDetailsModel item)
        {
            item.ExpenseModel.ValidAmount.Label = AmountTitle;
            item.HSHomeEquityAssistanceExpenseModel.ValidFee.Label = FeeTitle;

            // The receipt hint is set only for HS drafts; other draft types keep whatever message
            // the receipt model already holds.
            if (IsHSDraftState) {
                item.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("HS_HOME_EQUITY_ASSISTANCE_RECEIPTS");
            }
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("MORTGAGE_FINANCING_EQUITY_ASSISTANCE_TITLE");
            Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");
            await base.OnLoad();
        }
        protected override async Task OnRefresh()
        {
            // With refresh blocked, only the base refresh runs: no profile fetch, no folder setup
            // and no reload of rows from the draft.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }
            if (AppSettings.CurrentMove != null)
            {
                if(_moveProfile == null)
                    _moveProfile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);

                // Awaited before the draft's folder and file category ids are read below.
                await HomeExpensesDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);

                ShowDocumentsRepo = true;
                ShowReceiptsRepo = true;
                RedirectUploadToDocumentRepo = false;

                // A null folder id becomes 0 through GetValueOrDefault.
                UploadDocumentToFolderId = HomeExpensesDraftState.DocumentFolderId.GetValueOrDefault();
                UploadDocumentAsFileCategoryId = HomeExpensesDraftState.DocumentFileCategoryId;
            }

            // Prefills the rows currently in Expenses, before the draft's rows are fetched; prices
            // fall back to 0, so a profile without HomeOwnerInfo gives amount 0 and fee 0.
            foreach (var item in Expenses)
            {
                var homeInfo = _moveProfile?.MoveDetails?.HomeOwnerInfo;
                item.HSHomeEquityAssistanceExpenseModel.ValidDateRange.StartDate = HomeExpensesDraftState?.ClaimDraft.CreatedDate;
                item.HSHomeEquityAssistanceExpenseModel.ValidAmount.Amount = homeInfo?.OriginalPurchasePrice ?? 0;
                item.HSHomeEquityAssistanceExpenseModel.ValidFee.Amount = homeInfo?.SalePrice ?? 0;
            }

            // Rows of this expense type are read from the draft and labelled like newly added
            // rows, so the labels are present after a reload.
            var expenses = HomeExpensesDraftState?.GetHSHomeEquityAssistanceExpenses(_expenseType);
            foreach (var item in expenses)
            {
                item.ExpenseModel.ValidAmount.Label = AmountTitle;
                item.HSHomeEquityAssistanceExpenseModel.ValidFee.Label = FeeTitle;

                if (IsHSDraftState)
                {
                    item.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("HS_HOME_EQUITY_ASSISTANCE_RECEIPTS");
                }
            }
            RefreshExpenses(expenses);
            await base.OnRefresh();
        }

        /// <summary>
        /// Copies the current rows into the draft state under this expense type without saving or
        /// navigating.
        /// </summary>
        protected override async Task UpdateDraft()
        {
            HomeExpensesDraftState?.UpdateHSHomeEquityAssistanceExpenses(Expenses, _expenseType);
        }

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;
                await base.OnNext();
                // IsValid is read after base.OnNext; when it is false the method returns before
                // touching the draft, and the finally block still clears IsBusy.
                if (!IsValid)
                {
                    return;
                }
                // The draft is updated with the next step and saved before navigation, so the
                // stored draft holds this page's rows when the next page opens.
                HomeExpensesDraftState?.UpdateHSHomeEquityAssistanceExpenses(Expenses, _expenseType, _pageNodeManager.NextStep);
                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter);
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
                // Unlike OnNext there is no validity check, so rows are saved as they stand when
                // going back.
                HomeExpensesDraftState?.UpdateHSHomeEquityAssistanceExpenses(Expenses, _expenseType, _pageNodeManager.PreviousStep);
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
