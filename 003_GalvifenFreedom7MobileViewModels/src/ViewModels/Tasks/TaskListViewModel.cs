/*
 * Shows the current move's tasks grouped by the Monday-to-Sunday week they fall due in, and
 * reloads them on filter and change messages. The filter screen opens with the current parameters,
 * and a TaskFilterMessage then replaces _filterParameters and triggers a reload. RefreshData
 * fetches the move's tasks, narrows them with ApplyFilter, groups and sorts them, and
 * SetCurrentGroup points CurrentGroupIndex at this week's group. RefreshData needs CurrentMove,
 * which OnCurrentMoveSettingInit sets first. Because Initialize may run more than once, each
 * subscription is dropped before it is made again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.DTO.Tasks;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.Services;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Tasks
{
    public class TaskListViewModel : BaseViewModel
    {
        private readonly ITaskService _dataService;

        /// <summary>
        /// The constructor sets IsCompleted to false, so until a filter message arrives only tasks
        /// not yet completed are listed.
        /// </summary>
        private TaskFilterParameters _filterParameters;

        public const int WeekDaysNumber = 7;

        private ObservableCollection<TaskGroup> _taskGroups;

        /// <summary>
        /// Kept so each subscription can be removed again in Initialize and ViewDestroy.
        /// </summary>
        private MvxSubscriptionToken _token;
        private MvxSubscriptionToken _changedToken;

        private int? _currentGroupIndex;

        private IMvxCommand _filterCommand;

        public string Title => TextSource.GetText("TASK_TASKSTAB");
        public string Due => TextSource.GetText("TASK_COLUMNDUEDATE");

        public MoveChooserItem CurrentMove
        { 
            get => _currentMove;
            set => SetProperty(ref _currentMove, value);
        }

        public ObservableCollection<TaskGroup> TaskGroups
        {
            get => _taskGroups;
            set
        {
                _taskGroups = value;
                RaisePropertyChanged(() => TaskGroups);
            }
        }

        public int? CurrentGroupIndex
        {
            get => _currentGroupIndex;
            set
            {
                _currentGroupIndex = value;
                RaisePropertyChanged(() => CurrentGroupIndex);
            }
        }

        public IMvxCommand FilterCommand
        {
            // Created once and cached; it hands the current filter values to the filter screen,
            // and new values come in through OnMessage.
            get => _filterCommand ?? (_filterCommand = new MvxCommand(
                       () =>
                       {
                           Navigator.Navigate<TaskFilterViewModel, TaskFilterParameters>(_filterParameters);
                       }));
        }

        public IMvxCommand<TaskListModelWrapper> ItemClickCommand
        {
            get
            {
                // A new command is built on each read; the details screen receives the tapped
                // wrapper's Dto.
                return new MvxAsyncCommand<TaskListModelWrapper>(item =>
                {
                    return Navigator.Navigate<TaskDetailsViewModel, object>(item.Dto);
                });
            }
        }

        public IMvxCommand AddNewTaskCommand
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return Navigator.Navigate<TaskEditViewModel, CheckListItem>(new CheckListItem());
                });
            }
        }

        public TaskListViewModel(ITaskService dataService)
        {
            _dataService = dataService;
            _filterParameters = new TaskFilterParameters
            {
                IsCompleted = false
            };
        }
        public override async Task Initialize()
        {
            // Drops the filter subscription from an earlier Initialize, so one message does not
            // cause several reloads.
            if (_token != null)
            {
                Messenger.Unsubscribe<TaskFilterMessage>(_token);
            }

            _token = Messenger.Subscribe<TaskFilterMessage>(async message =>
            {
                await OnMessage(message);
            });
            // A task saved or deleted on another screen is read again. ViewDestroy ends this
            // subscription when the list's view is made again, so each Initialize subscribes anew.
            Messenger.Unsubscribe<TaskChangedMessage>(_changedToken);
            _changedToken = Messenger.Subscribe<TaskChangedMessage>(async message => await LaunchServAction(RefreshData, false));

            await MonitorAppSettings(true);
        }

        public override void ViewDestroy()
        {
            // base.ViewDestroy runs first; then both subscriptions are removed, so a destroyed
            // list no longer reloads on messages.
            base.ViewDestroy();

            if (_token != null)
            {
                Messenger.Unsubscribe<TaskFilterMessage>(_token);
            }
            Messenger.Unsubscribe<TaskChangedMessage>(_changedToken);
        }

        protected override async Task OnCurrentMoveSettingInit()
        {
            // CurrentMove is set before RefreshData because RefreshData reads CurrentMove.MoveId.
            CurrentMove = AppSettings.CurrentMove;

            await RefreshData();
        }

        private async Task OnMessage(TaskFilterMessage message)
        {
            // The message's parameters replace the old set as a whole rather than being merged
            // with it.
            _filterParameters = message.Parameters;
            await RefreshData();
        }

        public async Task RefreshData()
        {
            DateTimeOffset StartOfWeek(DateTimeOffset date)
            {
                // Counts the days back to the Monday of the date's week, with DayOfWeek counting
                // Sunday as 0. Sunday gives (7 + 0 − 1) % 7 = 6, Wednesday gives (7 + 3 − 1) % 7 =
                // 2, and Monday gives 0. Adding 7 keeps the value non-negative before the modulo.
                int diff = (WeekDaysNumber + (date.DayOfWeek - DayOfWeek.Monday)) % WeekDaysNumber;
                var weekStart = date.Date.AddDays(-1 * diff);
                // A week start in year 1, as from a default date, is moved forward to year 1900.
                if(weekStart.Year == 1)
                    weekStart = weekStart.AddYears(1899);

                return weekStart;
            };

            var tasks = await _dataService.GetTasks(CurrentMove.MoveId);

            tasks = ApplyFilter(tasks, _filterParameters);

            // Tasks are sorted by due date before grouping, and GroupBy keeps that order inside
            // each group. DueDate.Value is read for every task, so each one is expected to have a
            // due date.
            var taskGroups = tasks.Select(t => new TaskListModelWrapper(t, this)).OrderBy(t => t.Dto.DueDate).GroupBy(t => StartOfWeek(t.Dto.DueDate.Value));

            // Groups are then ordered by their week start, so earlier weeks come first.
            TaskGroups = new ObservableCollection<TaskGroup>(taskGroups.Select(t => new TaskGroup(t, true, ItemClickCommand)).OrderBy(g => g.StartWeek));

            SetCurrentGroup();
        }

        private void SetCurrentGroup()
        {
            // This week's Monday is matched by calendar date only, so the time of day is ignored.
            var currentMonday = DateTime.Now.StartOfWeek(DayOfWeek.Monday);

            var currentGroup = TaskGroups.FirstOrDefault(gr => gr.StartWeek.Date == currentMonday.Date);

            // With no group for this week the previous index stays as it was, unless it would
            // point past the end of a shorter new list.
            if (currentGroup != null)
            {
                CurrentGroupIndex = TaskGroups.IndexOf(currentGroup);
            }
            else if (CurrentGroupIndex >= TaskGroups.Count)
            {
                // A null index compares false in the condition above, so it stays null.
                CurrentGroupIndex = null;
            }
        }

        private IEnumerable<TaskModel> ApplyFilter(IEnumerable<TaskModel> tasks, TaskFilterParameters filters)
        {
            // Each filter that is set narrows the list further, so every set condition must hold;
            // a null filter is skipped.
            if (filters.CategoryId != null)
            {
                tasks = tasks.Where(x => x.CategoryId == filters.CategoryId);
            }

            if (filters.IsCompleted != null)
            {
                tasks = tasks.Where(x => x.IsCompleted == filters.IsCompleted.Value);
            }

            if (filters.FromDueDate != null)
            {
                // Both date bounds compare calendar dates only, so they are inclusive: a task due
                // later on the same day as ToDueDate is still kept.
                tasks = tasks.Where(x => x.DueDate.Value.Date >= filters.FromDueDate.Value.Date);
            }

            if (filters.ToDueDate != null)
            {
                tasks = tasks.Where(x => x.DueDate.Value.Date <= filters.ToDueDate.Value.Date);
            }

            return tasks;
        }
    }
}
