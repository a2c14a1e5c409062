/*
 * Loads the expenses of the current move from the expense service, filters and sorts them in
 * memory by the current filter parameters, and exposes each row as a wrapper that carries its own
 * commands. Data is reloaded when the current-move setting initializes, when the refresh command
 * runs, when an ExpensesFilterMessage arrives and after a row is deleted. The filter parameters go
 * out to the filter screen as a navigation parameter and come back through the messenger, which is
 * subscribed in ViewAppearing and released in ViewDestroy. Each wrapper keeps a reference to the
 * list view model for its text source, data service and refresh.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses
{
    public class ExpenseListViewModel : BaseViewModel
    {
        /// <summary>
        /// Expression-bodied, so every read of BackCommand builds a new MvxCommand instance; the
        /// same holds for the move info command below.
        /// </summary>
        private IMvxCommand _backCommand => new MvxCommand(() => Navigator.Close(this));
        private IMvxCommand _showMoveInfoMenu => new MvxCommand(() => Navigator.Navigate<MoveInfo.MoveInfoViewModel>());
        public IMvxCommand BackCommand => _backCommand;
        public IMvxCommand ShowMoveInfoMenuCommand => _showMoveInfoMenu;
        private ObservableCollection<ExpenseModelWrapper> _expenses;
        /// <summary>
        /// SortById 6 selects the newest-transaction-first ordering in RefreshData, so the first
        /// load is sorted by date before any filter is chosen.
        /// </summary>
        private ExpensesFilterParameters _filterParameters = new ExpensesFilterParameters { SortById = 6 };
        private IExpenseService _dataService;
        /// <summary>
        /// Resolved from the MvvmCross IoC container on first access and cached; wrappers also
        /// reach it here to delete expenses.
        /// </summary>
        public IExpenseService DataService => _dataService ?? (_dataService = Mvx.IoCProvider.Resolve<IExpenseService>());

        private IMvxAsyncCommand<ExpenseModelWrapper> _itemClickCommand;
        private IMvxAsyncCommand _refreshCommand;
        public IMvxCommand _filterCommand;
        private MvxSubscriptionToken _token;
        private IMvxCommand _createExpense;
        private MoveChooserItem _currentMove;
        private bool _shouldScrollTop;

        public string Title => TextSource.GetText("FINANCESCOMMON_EXPENCESSEC");

        public string AddExpenseTitle => TextSource.GetText("CLAIMS_ADDEXPENSEBTN");

        public override async Task Initialize()
        {
            await MonitorAppSettings();
        }

        public ExpenseListViewModel()
        {
        }

        public override async void ViewAppearing()
        {
            base.ViewAppearing();

            await MonitorAppSettings();
            // The token is kept in a field so ViewDestroy can remove this subscription.
            _token = Messenger.Subscribe<ExpensesFilterMessage>(async (message) => await OnMessage(message));

        }

        public override void ViewDestroy()
        {
            base.ViewDestroy();

            // Guards against ViewDestroy running when no subscription was made.
            if (_token != null)
            {
                Messenger.Unsubscribe<ExpensesFilterMessage>(_token);
            }
        }

        protected override async Task OnCurrentMoveSettingInit()
        {
            // Must be set before refreshing, because RefreshData reads _currentMove.MoveId and
            // would dereference null without it.
            _currentMove = AppSettings.CurrentMove;
            await LaunchServAction(RefreshData);
        }

        public ObservableCollection<ExpenseModelWrapper> Expenses
        {
            get { return _expenses; }
            set { SetProperty(ref _expenses, value); }
        }

        /// <summary>
        /// The service receives the filter parameters, and the same filters are applied again
        /// locally. A null response returns early and leaves the current list untouched.
        /// </summary>
        public async Task RefreshData()
        {
            IEnumerable<ExpenseModel> data = await DataService.GetExpenses(_currentMove.MoveId, _filterParameters);
            if (data == null) return;
            if (_filterParameters.FromDate != null)
            {
                // Compares the local calendar date, so an expense stored late in UTC but already
                // the next day locally is judged by the local day. Bounds are inclusive, and
                // expenses with no TransactionDate are dropped whenever either date bound is set.
                data = data.Where(s => s.TransactionDate != null && s.TransactionDate.Value.LocalDateTime.Date >= _filterParameters.FromDate);
            }

            if (_filterParameters.ToDate != null)
            {
                data = data.Where(s => s.TransactionDate != null && s.TransactionDate.Value.LocalDateTime.Date <= _filterParameters.ToDate);
            }

            if (_filterParameters.CategoryId != null)
            {
                data = data.Where(s => s.ExpenseCategoryId == _filterParameters.CategoryId);
            }

            if (_filterParameters.Status != null)
            {
                data = data.Where(s => s.Status == _filterParameters.Status);
            }

            // Every ordering breaks ties by higher ExpenseId first, so rows with equal keys keep a
            // stable order.
            if (_filterParameters.SortById != null)
            {
                switch (_filterParameters.SortById)
                {
                    case 0:
                        data = data.OrderBy(s => s.Name).ThenByDescending(s => s.ExpenseId);
                        break;
                    case 1:
                        data = data.OrderByDescending(s => s.Name).ThenByDescending(s => s.ExpenseId);
                        break;
                    case 2:
                        data = data.OrderBy(s => s.ExpenseCategoryName).ThenByDescending(s => s.ExpenseId);
                        break;
                    case 3:
                        data = data.OrderBy(s => s.ExpenseSubTypeName).ThenByDescending(s => s.ExpenseId);
                        break;
                    case 4:
                        data = data.OrderBy(s => s.MerchantName).ThenByDescending(s => s.ExpenseId);
                        break;
                    case 5:
                        // Sorts by the enum's name text, so the order is alphabetical by name
                        // rather than by the numeric enum value.
                        data = data.OrderBy(s => s.Status.ToString()).ThenByDescending(s => s.ExpenseId);
                        break;
                    case 6:
                        // Nullable dates compare lower than any value, so in this descending order
                        // expenses without a date come last. Case 6, the default branch and a null
                        // SortById all produce this same ordering.
                        data = data.OrderByDescending(s => s.TransactionDate).ThenByDescending(s => s.ExpenseId);
                        break;
                    case 7:
                        data = data.OrderBy(s => s.Amount).ThenByDescending(s => s.ExpenseId);
                        break;
                    default:
                        data = data.OrderByDescending(s => s.TransactionDate).ThenByDescending(s => s.ExpenseId);
                        break;
                }
            }
            else
            {
                data = data.OrderByDescending(s => s.TransactionDate).ThenByDescending(s => s.ExpenseId);
            }

            // ToList runs the deferred query once. A new collection is assigned rather than the
            // old one updated, so SetProperty notifies bindings that the whole list changed.
            Expenses = new ObservableCollection<ExpenseModelWrapper>(data.Select(s => new ExpenseModelWrapper(s, this)).ToList());
        }

        public bool ShouldScrollTop
        {
            get { return _shouldScrollTop; }
            set
            {
                _shouldScrollTop = value; 
                // Raises the change on every set, even when the value is unchanged, so setting
                // true again after a later filter still signals the view.
                RaisePropertyChanged(() => ShouldScrollTop);
            }
        }

        /// <summary>
        /// Passes only the expense id to the detail screen, which works from that id.
        /// </summary>
        public IMvxAsyncCommand<ExpenseModelWrapper> ItemClickCommand => _itemClickCommand ??
                                                                      (_itemClickCommand = new MvxAsyncCommand<ExpenseModelWrapper>(
                                                                           async (item) => await Navigator.Navigate<ExpenseDetailViewModel, ExpenseEditParameter>(new ExpenseEditParameter { ExpenseId = item.Item.ExpenseId })));

        /// <summary>
        /// Hands the current parameter object to the filter screen; results come back through
        /// ExpensesFilterMessage rather than a navigation result.
        /// </summary>
        public IMvxCommand FilterCommand => _filterCommand ?? (_filterCommand = new MvxCommand(() => Navigator.Navigate<ExpenseFilterViewModel, ExpensesFilterParameters>(_filterParameters)));

        public IMvxAsyncCommand RefreshCommand => _refreshCommand ??
                                                  (_refreshCommand = new MvxAsyncCommand(async () =>
                                                  {
                                                      await LaunchServAction(RefreshData);
                                                  }));

        /// <summary>
        /// A null parameter opens the edit screen with no existing expense.
        /// </summary>
        public IMvxCommand CreateExpense => _createExpense ?? (_createExpense = new MvxCommand(() => Navigator.Navigate<ExpenseEditViewModel, ExpenseEditParameter>(null)));

        /// <summary>
        /// Replaces the parameters wholesale and sets ShouldScrollTop only after the refreshed list
        /// is assigned, so the scroll applies to the new data.
        /// </summary>
        private async Task OnMessage(ExpensesFilterMessage message)
        {
            _filterParameters = message.Parameters;
            await LaunchServAction(RefreshData);
            ShouldScrollTop = true;
        }
    }

    /// <summary>
    /// Row wrapper that adds localized captions and row-level commands to an ExpenseModel. It
    /// borrows the text source and data service from its owning list view model.
    /// </summary>
    public class ExpenseModelWrapper
    {
        private readonly ExpenseModel _dtoModel;
        private readonly ExpenseListViewModel _viewModel;
        private IDialogService _dialogService;
        public IDialogService DialogService => _dialogService ?? (_dialogService = Mvx.IoCProvider.Resolve<IDialogService>());
        private IMvxCommand _deleteCommand;
        private IMvxAsyncCommand _selectClaimCommand;
        private IMvxAsyncCommand _viewClaimCommand;
        public ExpenseModelWrapper(ExpenseModel dtoModel, ExpenseListViewModel viewModel)
        {
            _dtoModel = dtoModel;
            _viewModel = viewModel;
        }

        public string CategoryTitle => TextSource.GetText("EXPENSES_CATEGORY") + ": ";
        public string SubtypeTitle => TextSource.GetText("EXPENSES_COLUMNSUBTYPE") + ": ";
        public string MerchantTitle => TextSource.GetText("EXPENSES_COLUMNMERCHANT") + ": ";
        public string TransactionDateTitle => TextSource.GetText("EXPENSES_COLUMNTRANSDATE") + ": ";
        public string AmountTitle => "$ ";

        public ExpenseModel Item => _dtoModel;

        public bool? IsValid => _dtoModel.IsValid;

        /// <summary>
        /// Treats 0 the same as no claim, so a ClaimId of 0 is shown as null and a value of 12
        /// stays 12.
        /// </summary>
        public int? ClaimId => _dtoModel.ClaimId == 0 ? (int?)null : _dtoModel.ClaimId;

        /// <summary>
        /// Any status other than Submitted or Assigned, including unknown values, is shown with the
        /// draft label.
        /// </summary>
        public string StatusLabel
        {
            get
            {
                switch (_dtoModel.Status)
                {
                    case ExpenseStatus.Draft: return TextSource.GetText("EXPENSES_DRAFTST");
                    case ExpenseStatus.Submitted: return TextSource.GetText("EXPENSES_SUBMITTEDST");
                    case ExpenseStatus.Assigned: return TextSource.GetText("EXPENSES_ASSIGNEDST");
                    default: return TextSource.GetText("EXPENSES_DRAFTST");
                }
            }
        }

        public IMvxLanguageBinder TextSource => _viewModel.TextSource;

        /// <summary>
        /// Shows the assigned-expense confirmation text only for Assigned expenses and the plain
        /// text otherwise. On confirm, the delete runs inside the view model's LaunchServAction.
        /// The list is reloaded only when the service reports success, and RefreshData is called
        /// directly because it is already inside that action.
        /// </summary>
        public IMvxCommand DeleteCommand => _deleteCommand ?? (_deleteCommand = new MvxCommand(() =>
        {
            var confirmAssignDeleteMess = TextSource.GetText("EXPENSES_DELETEASSIGNDLG");
            var confirmDeleteMess = TextSource.GetText("EXPENSES_DELETEDLG");
            DialogService.ShowConfirmationDialog(TextSource.GetText("EXPENSES_DELETEDLGHEAD"), _dtoModel.Status == ExpenseStatus.Assigned ? confirmAssignDeleteMess : confirmDeleteMess,
                TextSource.GetText("TASK_OKBTN"), TextSource.GetText("TRIP_CANCELBTN"),
                async () => await _viewModel.LaunchServAction(async () =>
               {
                   var status = await _viewModel.DataService.DeleteExpense(_dtoModel.ExpenseId);
                   if (status)
                   {
                       await _viewModel.RefreshData();
                   }
               }));
        }));
        /// <summary>
        /// Builds a new command on each read and forwards this wrapper to the list view model's
        /// item click command.
        /// </summary>
        public MvxCommand ItemClickCommand => new MvxCommand(() => _viewModel.ItemClickCommand.Execute(this));

        /// <summary>
        /// Only Draft expenses may be attached to a claim.
        /// </summary>
        public bool CanSelectClaim => _dtoModel.Status == ExpenseStatus.Draft;

        public IMvxAsyncCommand SelectClaimCommand => _selectClaimCommand ?? (_selectClaimCommand = new MvxAsyncCommand(async () =>
        {
            // Passes the whole model rather than its id to the claim selection screen.
            await Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>().Navigate<ExpenseSelectClaimViewModel, ExpenseModel>(_dtoModel);
        }));

        public IMvxAsyncCommand ViewClaimCommand => _viewClaimCommand ?? (_viewClaimCommand = new MvxAsyncCommand(async () =>
        {
            // Rows with no claim do nothing. The claim id is passed through AppSettings rather
            // than as a navigation parameter, so it is set before navigating.
            if (!_dtoModel.ClaimId.HasValue) return;
            var navigation = Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>();
            AppSettings.CurrentClaimId = _dtoModel.ClaimId.Value;
            await navigation.Navigate<Finances.Claimes.ClaimDetailViewModel>();
        }));
    }
}
