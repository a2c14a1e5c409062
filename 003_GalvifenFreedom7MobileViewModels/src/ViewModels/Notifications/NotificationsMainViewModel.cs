using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Notifications
{
    /// <summary>
    /// The notifications screen with its two tabs, tasks and notifications; the children are made
    /// here and loaded each time the screen appears.
    /// </summary>
    public class NotificationsMainViewModel : BaseViewModel
    {
        public string Title => TextSource.GetText("_MOBILE_NOTIFICATIONS");

        public NotificationsTasksViewModel TaskList { get; private set; }

        public NotificationsViewModel NotificationList { get; private set; }

        public NotificationsMainViewModel(ITaskService taskService, ICommunicationsService communicationsService)
        {
            TaskList = new NotificationsTasksViewModel(taskService);
            NotificationList = new NotificationsViewModel(communicationsService);
        }

        public override async void ViewAppearing()
        {
            await LaunchServAction(() => Task.WhenAll(TaskList.Initialize(), NotificationList.Initialize()));
        }
    }
}
