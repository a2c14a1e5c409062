/*
 * Lets the user pick a category for an expense. Prepare stores the parameter that holds the
 * expense id and the preselected category id, so it must run before RefreshData, which reads it.
 * Initialize starts app-settings monitoring. When the base class calls OnCurrentMoveSettingInit,
 * the current move is captured and the expense and the move's category list are loaded.
 * SelectCommand marks a category and enables saving. SaveBtnClickCommand publishes the selection
 * in an ExpenseSelectedMessage and closes the view.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses
{
    public class ExpenseSelectCategoryViewModel : BaseViewModel<ExpenseSelectedParameter>
    {
        #region PROPERTIES
        private MoveChooserItem _currentMove;
        private IExpenseService _dataService;
        private ExpenseSelectedParameter _expenseSelectedParameter;
        /// <summary>
        /// Becomes true only through SelectCommand, so a category preselected by RefreshData alone
        /// does not set it.
        /// </summary>
        private bool _canSave;
        private SelectableListModel<DictionaryItemModel> _categories;
        private IMvxCommand<DictionaryItemModel> _selectCommand;
        private IMvxCommand _saveBtnClickCommand;
        public bool CanSave
        {
            get => _canSave;
            set
            {
                _canSave = value;
                RaisePropertyChanged(() => CanSave);
            }
        }
        public string Title => TextSource.GetText("EXPENSES_CATEGORY");
        public ExpenseEditModel ExpenseDto { get; private set; }
        public SelectableListModel<DictionaryItemModel> Categories
        {
            get => _categories;
            set
            {
                _categories = value;
                RaisePropertyChanged(() => Categories);
            }
        }
        public IExpenseService DataService
        {
            get
            {
                // Resolved from the MvvmCross IoC container on first access and cached in the
                // field for every later call.
                return _dataService ??
                       (_dataService = Mvx.IoCProvider.Resolve<IExpenseService>());
            }
        }
        #endregion //PROPERTIES

        public override void Prepare(ExpenseSelectedParameter expenseSelectedParameter)
        {
            _expenseSelectedParameter = expenseSelectedParameter;
        }

        public override async Task Initialize()
        {
            await MonitorAppSettings(true);
        }
        
        protected override Task OnCurrentMoveSettingInit()
        {
            // Caches the move so that RefreshData uses the same MoveId for the expense and for the
            // category list.
            _currentMove = AppSettings.CurrentMove;

            return RefreshData();
        }

        public async Task RefreshData()
        {
            // A null ExpenseId is sent as 0; what the service returns then is up to it.
            ExpenseDto = new ExpenseEditModel(await DataService.GetExpense(_currentMove.MoveId, _expenseSelectedParameter.ExpenseId.GetValueOrDefault()));
            // Categories are fetched per move, so the list depends on the move captured in
            // OnCurrentMoveSettingInit.
            var categories = await DataService.GetExpenseCategories(_currentMove.MoveId);
            // Each category becomes a DictionaryItemModel built from its ExpenseCategoryId and
            // Name, the shape SelectableListModel holds.
            Categories = new SelectableListModel<DictionaryItemModel>(categories.Select(s => new DictionaryItemModel(s.ExpenseCategoryId, s.Name)));
            // Preselects the item whose Id equals SelectedCategoryId. For example, with categories
            // 1, 3 and 7 and SelectedCategoryId 3, item 3 is selected. If the id is null or
            // matches no item, FirstOrDefault leaves Selected null.
            Categories.Selected = Categories.FirstOrDefault(s => s.Id == _expenseSelectedParameter.SelectedCategoryId);
        }

        #region COMMANDS
        public IMvxCommand<DictionaryItemModel> SelectCommand
        {
            get
            {
                return _selectCommand ??
                       (_selectCommand = new MvxCommand<DictionaryItemModel>(c =>
                       {
                           // Marks c as the list's selection, then enables saving so that the save
                           // button reflects a user choice.
                           Categories.Select(c);
                           CanSave = true;
                       }));
            }
        }

        public IMvxCommand CancelCommand
        {
            get
            {
                // Unlike the cached commands, this getter builds a new MvxCommand on every access;
                // the command just closes the view without publishing.
                return new MvxCommand(async () => {
                    await Navigator.Close(this);
                });
            }
        }
        public IMvxCommand SaveBtnClickCommand
        {
            get
            {
                return _saveBtnClickCommand ??
                       (_saveBtnClickCommand = new MvxCommand(async () =>
                       {
                           // Publishes Categories.Selected before closing, so subscribers receive
                           // the choice while this view model is still open. The value may be the
                           // preselected item if the user never tapped another.
                           Messenger.Publish(new ExpenseSelectedMessage(this) { Selected = Categories.Selected });
                           await Navigator.Close(this);
                       }));
            }
        }
        #endregion
    }
}
