/*
 * Lets the user pick an expense subtype for the category given in the navigation parameter and
 * hands the choice back through the messenger. Prepare stores the parameter, Initialize starts
 * app-settings monitoring, and OnCurrentMoveSettingInit records the current move and loads the
 * subtypes and the expense being edited. Selecting a subtype enables saving. Saving publishes the
 * selection and then closes the screen.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses
{
    public class ExpenseSelectSubTypeViewModel : BaseViewModel<ExpenseSelectedParameter>
    {
        private Services.DTO.MoveChooser.MoveChooserItem _currentMove;
        private IExpenseService _dataService;
        private ExpenseSelectedParameter _expenseSelectedParameter;
        /// <summary>
        /// Stays false until a subtype is selected; nothing in this class sets it back to false.
        /// </summary>
        private bool _canSave;
        private SelectableListModel<DictionaryItemModel> _subTypes;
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

        public string Title => TextSource.GetText("EXPENSES_COLUMNSUBTYPE");

        public ExpenseEditModel ExpenseDto { get; private set; }

        public SelectableListModel<DictionaryItemModel> SubTypes
        {
            get => _subTypes;
            set
            {
                _subTypes = value;
                RaisePropertyChanged(() => SubTypes);
            }
        }

        public IExpenseService DataService => _dataService ??= Mvx.IoCProvider.Resolve<IExpenseService>();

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
            _currentMove = AppSettings.CurrentMove;
            return RefreshData();
        }

        public async Task RefreshData()
        {
            var subTypeModels = await GetSubTypeModel();
            // A missing ExpenseId is passed as its default value instead of throwing.
            ExpenseDto = new ExpenseEditModel(await DataService.GetExpense(_currentMove.MoveId, _expenseSelectedParameter.ExpenseId.GetValueOrDefault()));
            // Each subtype becomes an id/name pair wrapped in a new selectable list, which
            // replaces the previous list object.
            var subTypes = subTypeModels.ConvertAll(s => new DictionaryItemModel(s.ExpenseSubTypeId, s.Name));
            SubTypes = new SelectableListModel<DictionaryItemModel>(subTypes);
        }

        /// <summary>
        /// Cached after first use. It marks the tapped item as selected in SubTypes and turns on
        /// CanSave.
        /// </summary>
        public IMvxCommand<DictionaryItemModel> SelectCommand => _selectCommand ??= new MvxCommand<DictionaryItemModel>(item =>
        {
            SubTypes.Select(item);
            CanSave = true;
        });

        public IMvxCommand CancelCommand => new MvxCommand(async () => { await Navigator.Close(this); });

        public IMvxCommand SaveBtnClickCommand => _saveBtnClickCommand ??= new MvxCommand(async () =>
        {
            // The message carries this view model as sender and the current selection. Closing
            // follows only after publishing.
            Messenger.Publish(new ExpenseSelectSubTypeMessage(this)
            {
                Selected = SubTypes.Selected
            });
            await Navigator.Close(this);
        });

        private async Task<List<ExpenseSubTypeModel>> GetSubTypeModel()
        {
            // Casts the parameter's category id to int for the service call.
            return await DataService.GetExpenseSubTypes(_currentMove.MoveId, (int)_expenseSelectedParameter.SelectedCategoryId);
        }
    }
}
