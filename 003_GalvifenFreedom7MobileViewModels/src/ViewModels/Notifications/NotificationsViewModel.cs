/*
 * Lists the current move's notifications that are not yet viewed, newest first, reloading them
 * when the move settings initialise. Removing one takes it off the list, marks it read on the
 * server and then publishes a message so the notification count is recalculated. Apart from the
 * service calls and the sort order, it follows the same steps as the tasks tab.
 */
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Notifications
{
    /// <summary>
    /// The notifications tab: the current move's unread notifications; a removed one is marked
    /// read on the server and the notification counter is told to recount.
    /// </summary>
    public class NotificationsViewModel : BaseViewModel
    {
        private readonly ICommunicationsService _communicationsService;
        /// <summary>
        /// Null until the first load; RemoveItem does nothing while it is null.
        /// </summary>
        private MvxObservableCollection<Notification> _notifications;

        public NotificationsViewModel(ICommunicationsService communicationsService)
        {
            _communicationsService = communicationsService;
        }

        public string Title => TextSource.GetText("TOPNOTIFICATIONS_NOTIFICATIONS");

        public MvxObservableCollection<Notification> Notifications
        {
            get => _notifications;
            set => SetProperty(ref _notifications, value);
        }

        public override async Task Initialize()
        {
            await MonitorAppSettings(true);
        }

        protected override async Task OnCurrentMoveSettingInit()
        {
            var notifications = await _communicationsService.GetNotifications(AppSettings.CurrentMove.MoveId, null);
            // Viewed notifications are dropped, and the rest are sorted by date, latest first.
            Notifications = new MvxObservableCollection<Notification>(notifications.Where(n => !n.IsViewed).OrderByDescending(n => n.Date));
        }

        public async void RemoveItem(int notificationId)
        {
            var notification = Notifications?.FirstOrDefault(n => n.NotificationId == notificationId);
            if (notification == null)
            {
                return;
            }
            // The row leaves the list before the server call, so the screen updates at once.
            Notifications.Remove(notification);
            await LaunchServAction(() => _communicationsService.SetNotificationRead(AppSettings.CurrentMove.MoveId, notificationId));
            // Published after the server call, so the recount can see the notification as read.
            Messenger.Publish(new UpdateNotificationsCountMessage(this));
        }
    }
}
