/*
 * Counts a move's pending items by adding two server lists, tasks and comm hub notifications, and
 * also fetches the internal and external banner texts as plain strings. The count makes its two
 * requests one after the other, and the second runs only when the first returned a list.
 */
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using Galvifen.Freedom7.Mobile.Services.DTO.Tasks;
using Galvifen.Freedom7.Mobile.Services.Services.BaseHttp;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Services.Notifications
{
    public class NotificationService : BaseHttpService, INotificationService
    {
        /// <summary>
        /// Get the notifications count
        /// </summary>
        /// <returns>number of notifications or null if not found</returns>
        public async Task<int?> GetNotificationsCount(int moveId)
        {
            var url = UrlConstants.GetTasksNotifications(moveId);

            try
            {
                List<TaskModel> tasks = await HttpService.Get<List<TaskModel>>(url);

                // A null list from either request makes the whole count null rather than a partial
                // total.
                if(tasks == null)
                {
                    return null;
                }

                url = UrlConstants.GetCommHubNotifications(moveId);

                List<Notification> commHubNotifications = await HttpService.Get<List<Notification>>(url);

                if (commHubNotifications == null)
                {
                    return null;
                }

                // For example, 3 tasks and 2 notifications give 5.
                return tasks.Count + commHubNotifications.Count;
            }
            catch (Exception excep)
            {
                // Any exception from either request is written to the console and becomes 0,
                // unlike a null response, which yields null.
                Console.WriteLine(excep.Message);
                return 0;
            }

            
        }

        /// <summary>
        /// Get the internal notification for the banner
        /// </summary>
        public async Task<string> GetInternalNotification()
        {
            var url = UrlConstants.InternalNotification;
            return await HttpService.Get<string>(url);
        }
        /// <summary>
        /// Get the external notification for the banner
        /// </summary>
        public async Task<string> GetExternalNotification()
        {
            var url = UrlConstants.ExternalNotification;
            return await HttpService.Get<string>(url);
        }

    }
}
