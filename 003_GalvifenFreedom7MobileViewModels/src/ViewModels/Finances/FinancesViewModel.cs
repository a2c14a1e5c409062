/*
 * Holds one child view model for each finance section (budget, receipts, expenses, claims,
 * advances, payment history and final statement) and keeps CurrentMove in step with
 * AppSettings.CurrentMove. The constructor creates all the children and then publishes this
 * instance through MainTabContainerViewModel.Instance.Finances, so code such as
 * ReceiptDetailsViewModel.Delete can reach the receipts list and reload it. Initialize starts
 * MonitorAppSettings, and both the init and change hooks copy the current move from settings.
 */
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Common;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Budget;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.FinalStatement;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.PaymentHistory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Receipts;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances
{
    public class FinancesViewModel : BaseViewModel
    {
        private MoveChooserItem _currentMove;

        public MyBudgetViewModel MyBudget { get; }
        public ReceiptListViewModel Receipts { get; }
        public ExpenseListViewModel Expenses { get; }
        public ClaimsSummaryViewModel Claims { get; }
        public AdvanceListViewModel Advances { get; }
        public PaymentHistoryViewModel Payments { get; }

        public FinalStatementViewModel FinalStatement { get; }

        public MoveChooserItem CurrentMove
        {
            get => _currentMove;
            set => SetProperty(ref _currentMove, value);
        }

        public FinancesViewModel()
        {
            MyBudget = new MyBudgetViewModel();
            Receipts = new ReceiptListViewModel();
            Expenses = new ExpenseListViewModel();
            Claims = new ClaimsSummaryViewModel();
            Advances = new AdvanceListViewModel();
            Payments = new PaymentHistoryViewModel();
            FinalStatement = new FinalStatementViewModel();
            // This runs last so the children exist before anyone can reach them through the
            // container, and a later FinancesViewModel replaces this one there.
            MainTabContainerViewModel.Instance.Finances = this;
        }

        public override async Task Initialize()
        {
            await MonitorAppSettings();
        }

        /// <summary>
        /// Neither hook does async work, so each returns an already completed task after copying
        /// the setting.
        /// </summary>
        protected override Task OnCurrentMoveSettingInit()
        {
            CurrentMove = AppSettings.CurrentMove;
            return CompletedTask;
        }

        protected override Task OnCurrentMoveSettingChanged()
        {
            CurrentMove = AppSettings.CurrentMove;
            return CompletedTask;
        }

        public string Title => TextSource.GetText("FINANCESCOMMON_FINANCETITLE");
    }
}
