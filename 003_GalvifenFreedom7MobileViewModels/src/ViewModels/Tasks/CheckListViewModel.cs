/*
 * Shows the checklist groups for the current move. Once the move is copied from the app settings,
 * the task service is asked for that move's checklist, and each group is wrapped with its name and
 * items for binding. Tapping an item opens TaskEditViewModel with that item, and the back command
 * closes this view.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.DTO.Tasks;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Tasks
{
    public class CheckListViewModel : BaseViewModel
    {
        private ITaskService _taskService;
        private List<CheckListGroupWrapper> _checkListGroups;

        /// <summary>
        /// A new command is built on every read. All it does is close this view.
        /// </summary>
        private IMvxCommand _backCommand
        {
            get
            {
                return new MvxCommand(() =>
                    Navigator.Close(this));
            }
        }
        public IMvxCommand BackCommand => _backCommand;

        public string Title => TextSource.GetText("TASK_CHECKLISTTAB");

        public List<CheckListGroupWrapper> CheckListGroups
        {
            get => _checkListGroups;
            set
            {
                _checkListGroups = value;
                RaisePropertyChanged(() => CheckListGroups);
            }
        }

        public MoveChooserItem CurrentMove
        {
            get => _currentMove;
            set => SetProperty(ref _currentMove, value);
        }
        public IMvxCommand<CheckListItem> ItemClickCommand
        {
            get
            {
                // The tapped CheckListItem is passed as-is as the navigation parameter to
                // TaskEditViewModel.
                return new MvxAsyncCommand<CheckListItem>(
                    item => Navigator.Navigate<TaskEditViewModel, CheckListItem>(item));
            }
        }

        public CheckListViewModel(ITaskService taskService)
        {
            _taskService = taskService;
        }

        public override async Task Initialize()
        {
            await MonitorAppSettings(true);
        }

        protected override async Task OnCurrentMoveSettingInit()
        {
            // CurrentMove is set before RefreshData runs because RefreshData reads the move id
            // from the same backing field.
            CurrentMove = AppSettings.CurrentMove;
            await RefreshData();
        }

        public async Task RefreshData()
        {
            List<CheckListGroup> groups = await _taskService.GetCheckList(_currentMove.MoveId);
            // A null result leaves the groups already shown in place instead of clearing the list.
            if (groups == null)
                return;

            // Each group keeps only its name and items in the wrapper. The whole list is swapped
            // at once, so one change notification covers it.
            CheckListGroups = groups.Select(c => new CheckListGroupWrapper(c.Name, c.Items)).ToList();
        }
    }
}
