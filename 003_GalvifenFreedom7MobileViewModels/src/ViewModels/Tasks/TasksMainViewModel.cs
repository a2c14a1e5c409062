/*
 * Hosts a task list and a checklist that share one ITaskService, and reloads both each time its
 * view appears. The children are built with new in the constructor, so this view model runs their
 * Initialize methods itself, from RefreshData through LaunchServAction. CurrentMove mirrors
 * AppSettings.CurrentMove in both the init and the changed hooks.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using Galvifen.Freedom7.Mobile.Services.Services;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.DTO.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Tasks
{
    public class TasksMainViewModel : BaseViewModel
    {
        private MoveChooserItem _currentMove;
        public string Title => TextSource.GetText("TASK_TASKSTAB");

        public TaskListViewModel TaskList { get; private set; }

        public CheckListViewModel CheckList { get; private set; }

        public MoveChooserItem CurrentMove
        {
            get => _currentMove;
            set
            {
                _currentMove = value;
                RaisePropertyChanged(() => CurrentMove);
            }
        }

        public TasksMainViewModel(ITaskService taskService)
        {
            // Both children receive the same service instance passed to this constructor.
            TaskList = new TaskListViewModel(taskService);
            CheckList = new CheckListViewModel(taskService);
        }

        public override async void ViewAppearing()
        {
            // ViewAppearing is async void, so the view does not wait for the reload to finish.
            await LaunchServAction(RefreshData);
        }

        public async Task RefreshData()
        {
            // WhenAll starts both initializations at once and completes only when both have
            // finished; a failure in either surfaces here.
            await Task.WhenAll(TaskList.Initialize(), CheckList.Initialize());
        }

        public override async Task Initialize()
        {
            await MonitorAppSettings(true);
        }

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

        public IMvxCommand AddNewTaskCommand
        {
            get
            {
                return new MvxAsyncCommand(()=>
                {
                    return Navigator.Navigate<TaskEditViewModel, CheckListItem>(new CheckListItem());
                });
            }
        }
    }
}
