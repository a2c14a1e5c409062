/*
 * Lists the current move's tasks that are not yet viewed, earliest due date first, reloading them
 * when the move settings initialise. Removing a task takes it off the list, marks it viewed on the
 * server and publishes a message so the notification count is recalculated.
 */
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.DTO.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Notifications
{
    /// <summary>
    /// The tasks tab: the current move's tasks not viewed yet; a removed one is marked viewed on
    /// the server and the notification counter is told to recount.
    /// </summary>
    public class NotificationsTasksViewModel : BaseViewModel
    {
        private readonly ITaskService _taskService;
        /// <summary>
        /// Null until the first load; RemoveItem does nothing while it is null.
        /// </summary>
        private MvxObservableCollection<TaskModel> _tasks;

        public NotificationsTasksViewModel(ITaskService taskService)
        {
            _taskService = taskService;
        }

        public string Title => TextSource.GetText("TOPNOTIFICATIONS_TASKS");

        public MvxObservableCollection<TaskModel> Tasks
        {
            get => _tasks;
            set => SetProperty(ref _tasks, value);
        }

        public override async Task Initialize()
        {
            await MonitorAppSettings(true);
        }

        protected override async Task OnCurrentMoveSettingInit()
        {
            var tasks = await _taskService.GetTasks(AppSettings.CurrentMove.MoveId);
            // Viewed tasks are dropped, and the rest are sorted by ascending due date.
            Tasks = new MvxObservableCollection<TaskModel>(tasks.Where(t => !t.IsViewed).OrderBy(t => t.DueDate));
        }

        public async void RemoveItem(int taskId)
        {
            var task = Tasks?.FirstOrDefault(t => t.TaskId == taskId);
            if (task == null)
            {
                return;
            }
            // The row leaves the list before the server call, so the screen updates at once.
            Tasks.Remove(task);
            await LaunchServAction(() => _taskService.SetTaskViewed(AppSettings.CurrentMove.MoveId, taskId));
            // Published after the server call, so the recount can see the task as viewed.
            Messenger.Publish(new UpdateNotificationsCountMessage(this));
        }
    }
}
