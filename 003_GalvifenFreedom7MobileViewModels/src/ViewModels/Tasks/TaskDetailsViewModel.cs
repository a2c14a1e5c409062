/*
 * Shows one task and lets the user create, edit, complete or remove it. Prepare stores a
 * parameter, and OnCurrentMoveSettingInit uses it to pick a mode: an existing TaskModel (its id is
 * kept), a CheckListItem (a new task prefilled from the item), or anything else (a blank new
 * task). InitializeTaskDetails then marks the task viewed if needed, loads the category
 * dictionary, preselects the task's category and refreshes ItemsRead. A TaskChangedMessage
 * subscription, made in the constructor and dropped in ViewDestroy, reloads an existing task and
 * raises TaskChanged. ItemsRead turns the task into two groups of display cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.Tasks;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Tasks
{
    public class TaskDetailsViewModel : BaseViewModel<object>
    {
        /// <summary>
        /// This stays 0 unless the parameter was a TaskModel. A value of 0 stops message-driven
        /// reloads.
        /// </summary>
        private int _taskId;
        /// <summary>
        /// Prepare stores this value and OnCurrentMoveSettingInit reads it later, so Prepare must
        /// run first.
        /// </summary>
        private object _param;

        private readonly ITaskService _dataService;
        private readonly IDictionaryService _dictionaryService;
        private readonly IDialogService _dialogService;

        private TaskModel _taskDto;
        private SelectableListModel<DictionaryItemStringModel> _categories;
        /// <summary>
        /// The token is kept so ViewDestroy can unsubscribe from TaskChangedMessage.
        /// </summary>
        private MvxSubscriptionToken _token;

        /// <summary>
        /// This is raised only after a TaskChangedMessage has reloaded the task. The `new` modifier
        /// hides any inherited member with the same name.
        /// </summary>
        public new event Action TaskChanged;

        public string Title
        {
            // A TaskId of 0 marks an unsaved task, so the create title is shown.
            get => TaskDto.TaskId == 0 ? TextSource.GetText("TASK_CREATETITLE") : TextSource.GetText("TASK_DETAILSTITLE");
        }

        public TaskModel TaskDto
        {
            get => _taskDto;
            set
            {
                _taskDto = value;
                RaisePropertyChanged(() => TaskDto);
                // Raising all properties refreshes the values computed from TaskDto, such as
                // Title, Status, IsSystemTask and ItemsRead.
                this.RaiseAllPropertiesChanged();
            }
        }

        public SelectableListModel<DictionaryItemStringModel> Categories
        {
            get => _categories;
            set
            {
                _categories = value;
                RaisePropertyChanged(() => Categories);
            }
        }

        public string Status => TaskDto.IsCompleted ? TextSource.GetText("TASK_COMPLETED") : TextSource.GetText("TASK_STATUSINCOMPLETE");
        public bool IsCompleted
        {
            get => TaskDto.IsCompleted;
            set
            {
                TaskDto.IsCompleted = value;
                // Completing a task stamps the current time and clears its comments. Uncompleting
                // it clears the completed date and leaves the comments as they are.
                if (value)
                {
                    TaskDto.CompletedDate = DateTimeOffset.Now;
                    TaskDto.Comments = null;
                }
                else
                {
                    TaskDto.CompletedDate = null;
                }
                RaisePropertyChanged(() => IsCompleted);
                // CompletedDate is raised as well because this setter also changes it.
                RaisePropertyChanged(() => CompletedDate);
            }
        }

        public bool IsSystemTask => TaskDto.Type == TaskType.System;
        public DateTimeOffset? CompletedDate
        {
            get => TaskDto.CompletedDate;
            set
            {
                TaskDto.CompletedDate = value;
                RaisePropertyChanged(() => CompletedDate);
            }
        }

        public TaskDetailsViewModel(ITaskService dataService, IDictionaryService dictionaryService, IDialogService dialogService)
        {
            _dataService = dataService;
            _dictionaryService = dictionaryService;
            _dialogService = dialogService;
            // Because the subscription starts in the constructor, a message can arrive before
            // initialization. OnMessage guards against that with _taskId.
            _token = Messenger.Subscribe<TaskChangedMessage>(async message => { await OnMessage(message); });
        }

        public override void Prepare(object param)
        {
            _param = param;
        }

        public override async Task Initialize()
        {
            await MonitorAppSettings(true);
        }

        protected override Task OnCurrentMoveSettingInit()
        {
            _currentMove = AppSettings.CurrentMove;

            // Only the first branch sets _taskId. The other two leave it at 0, so those tasks are
            // never reloaded from the service.
            if (_param is TaskModel dto)
            {
                //таска просмотр и редактирование
                TaskDto = dto;
                _taskId = TaskDto.TaskId;
            }
            else if (_param is CheckListItem item)
            {
                // The prefilled task copies only the category and description from the checklist
                // item.
                TaskDto = new TaskModel() { CategoryId = item.TaskCategoryId, Description = item.Description, };
            }
            else
            {
                //создание
                TaskDto = new TaskModel
                {
                    Description = "New Task"
                };
            }

            return LaunchServAction(InitializeTaskDetails, false);
        }

        private async Task InitializeTaskDetails()
        {
            // A task that is not yet viewed is marked viewed on the service before the
            // notification count update is published.
            if (!TaskDto.IsViewed)
            {
                await _dataService.SetTaskViewed(_currentMove.MoveId, TaskDto.TaskId);
                Messenger.Publish(new UpdateNotificationsCountMessage(this));
            }

            List<DictionaryItem> data = await _dictionaryService.Get("taskcategories");
            // A null dictionary is replaced by an empty list so Categories is always built.
            if (data == null)
                data = new List<DictionaryItem>();

            var categories = data.Select(d => new DictionaryItemStringModel(d));

            // Picking a category writes its Id straight into TaskDto.CategoryId.
            Categories = new SelectableListModel<DictionaryItemStringModel>(categories, (arg) =>
            {
                TaskDto.CategoryId = arg.Id;
            });

            // If no category matches the task's CategoryId, Selected becomes null and the category
            // cell shows no text.
            Categories.Selected = Categories?.FirstOrDefault((c) => c.Id == TaskDto.CategoryId);

            // ItemsRead reads Categories.Selected, so it is raised only after the selection is
            // made.
            RaisePropertyChanged(() => ItemsRead);

        }

        public async Task RefreshData()
        {
            // The task is reloaded by the stored _taskId. A null result replaces TaskDto with an
            // empty TaskModel.
            var taskDto = await _dataService.Get(_currentMove.MoveId, _taskId);

            if (taskDto != null)
            {
                TaskDto = taskDto;
            }
            else
            {
                TaskDto = new TaskModel();
            }
        }

        public override void ViewDestroy()
        {
            if (_token != null)
                Messenger.Unsubscribe<TaskChangedMessage>(_token);

            base.ViewDestroy();
        }

        private async Task OnMessage(TaskChangedMessage message)
        {
            // New and prefilled tasks have _taskId 0 and are not reloaded.
            if (_taskId == 0)
                return;

            await LaunchServAction(RefreshData, false);
            TaskChanged?.Invoke();
        }

        private IMvxCommand _editTaskCommand;
        public IMvxCommand EditTaskCommand
        {
            get
            {
                // The command is created once and reused. It opens the editor with the current
                // TaskDto wrapped in a CheckListItem.
                _editTaskCommand = _editTaskCommand ?? new MvxAsyncCommand(() =>
                {
                    return Navigator.Navigate<TaskEditViewModel, CheckListItem>(new CheckListItem() { Task = TaskDto });
                });
                return _editTaskCommand;
            }
        }

        private IMvxCommand _confirmRemoveTaskCommand;
        public IMvxCommand ConfirmRemoveTaskCommand
        {
            get
            {
                _confirmRemoveTaskCommand = _confirmRemoveTaskCommand ?? new MvxAsyncCommand(() =>
                {
                    // Only user tasks can be removed; for others the command does nothing.
                    if (TaskDto.Type == TaskType.User)
                    {
                        // The confirm button runs RemoveTaskCommand, and cancelling does nothing.
                        _dialogService.ShowConfirmationDialog(
                            TextSource.GetText("SHORTDIALOG_TITLECONFIRM"),
                            TextSource.GetText("TASK_DELETEDLG"),
                            TextSource.GetText("TASK_OKBTN"), TextSource.GetText("TASK_CANCELBTN"),
                            () => { RemoveTaskCommand.Execute(this); });
                    }
                    // The command finishes right away and does not wait for the dialog's answer.
                    return Task.FromResult(true);
                });
                return _confirmRemoveTaskCommand;
            }
        }

        /// <summary>
        /// A new command is built on every read.
        /// </summary>
        public IMvxCommand ShowTaskListViewModelCommand
        {
            get
            {
                return new MvxAsyncCommand(() =>
                        Navigator.Navigate<TaskListViewModel>());
            }
        }

        private IMvxCommand _removeTaskCommand;
        public IMvxCommand RemoveTaskCommand
        {
            get
            {
                _removeTaskCommand = _removeTaskCommand ?? new MvxAsyncCommand(async () =>
                {
                    // The task is removed only if the view actually closed; screens showing it
                    // reload then.
                    if (await Navigator.Close(this))
                    {
                        await _dataService.Delete(_currentMove.MoveId, TaskDto.TaskId);
                        // The published TaskChangedMessage also reaches this view model's own
                        // OnMessage while its subscription is still active.
                        Messenger.Publish(new TaskChangedMessage(this));
                    }
                });
                return _removeTaskCommand;
            }
        }

        private IMvxCommand _cancelCommand;
        public IMvxCommand CancelTaskCommand
        {
            get
            {
                _cancelCommand = _cancelCommand ?? new MvxAsyncCommand(() =>
                {
                    return Navigator.Close(this);
                });
                return _cancelCommand;
            }
        }

        private IMvxCommand _updateTaskCommand;
        public IMvxCommand UpdateTaskCommand
        {
            get
            {
                _updateTaskCommand = _updateTaskCommand ?? new MvxAsyncCommand(async () =>
                {
                    // When Validate returns false, nothing is saved and the view stays open.
                    if (!Validate()) return;

                    await _dataService.Update(_currentMove.MoveId, TaskDto);
                    // The view closes only after the update call has completed.
                    await Navigator.Close(this);
                });
                return _updateTaskCommand;
            }
        }

        /// <summary>
        /// The cells are rebuilt on every read, so they always reflect the current TaskDto and
        /// category selection.
        /// </summary>
        public List<List<Item>> ItemsRead
        {
            get { return CreateItemsRead(); }
        }

        /// <summary>
        /// Builds two groups: read-only fields first, then a single comments cell. Dates are
        /// formatted day/month/year with quoted literal slashes, so the separator does not follow
        /// the culture's date separator.
        /// </summary>
        private List<List<Item>> CreateItemsRead()
        {
            var itemList = new List<List<Item>>();

            var listItem_1 = new List<Item>
            {
                /*1.Поле "Выполненое задание"*/
                new Item
                {
                    Hint = TextSource.GetText("_MOBILE_TASKNAME"),
                    Text = TaskDto.Description,
                    Type = TypeOfCell.Read
                }
            };

            /*2.Поле выбора "Категория"*/
            listItem_1.Add(new Item
            {
                Hint = TextSource.GetText("TASK_CATEGORY"),
                Text = Categories?.Selected?.Title,
                Type = TypeOfCell.Read
            });

            // When there is no due date, the cell shows an empty string.
            listItem_1.Add(new Item
            {
                Hint = TextSource.GetText("TASK_DUEDATE"),
                Text = TaskDto.DueDate?.ToString("dd'/'MM'/'yyyy") ?? string.Empty,
                Type = TypeOfCell.Read
            });

            /*4.Поле выбора "Дата создания"*/
            listItem_1.Add(new Item
            {
                Hint = TextSource.GetText("TASK_CREATEDATE"),
                Text = TaskDto.CreatedDate.ToString("dd'/'MM'/'yyyy") ?? string.Empty,
                Type = TypeOfCell.Read
            });

            /*5.Поле выбора "Статус задачи"*/
            listItem_1.Add(new Item
            {
                Hint = TextSource.GetText("TASK_COLUMNSTATUS"),
                Text = Status,
                Type = TypeOfCell.Read
            });

            // The first group is added before the optional completed-date row. Because the same
            // list instance is added, that row still appears in the first group.
            itemList.Add(listItem_1);



            // The completed-date row is added only for completed tasks and always comes last in
            // the first group.
            if (IsCompleted)
            {
                listItem_1.Add(new Item
                {
                    Hint = TextSource.GetText("TASK_COPMLETEDDATE"),
                    Text = TaskDto.CompletedDate?.ToString("dd'/'MM'/'yyyy") ?? string.Empty,
                    Type = TypeOfCell.Read
                });
            }

            // The second group holds only the comments cell, marked Comments so it can be shown
            // differently from the read cells.
            var listItem_3 = new List<Item> { new Item
            {
                Text = TaskDto.Comments,
                Type = TypeOfCell.Comments
            } };

            itemList.Add(listItem_3);

            return itemList;
        }

        /// <summary>
        /// Distinguishes plain hint-and-text cells from the comments cell in ItemsRead.
        /// </summary>
        public enum TypeOfCell
        {
            Read,
            Comments
        }

        /// <summary>
        /// One display cell: Hint labels the value and Text holds it. The comments cell leaves Hint
        /// unset.
        /// </summary>
        public class Item
        {
            public string Hint { get; set; }
            public string Text { get; set; }
            public TypeOfCell Type { get; set; }
        }
    }
}
