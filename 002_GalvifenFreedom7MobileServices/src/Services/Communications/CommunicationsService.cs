/*
 * Reads a move's communication history from the server through the shared HttpService, keyed by
 * move id: advisor, call recordings, emails, chats, notifications and sensitive-file status.
 * Recordings and notifications are fetched in full and then narrowed on the client by the optional
 * filter, while email and chat lists are returned unchanged. GetEmailInfo reuses GetEmails rather
 * than calling a single-email endpoint. SetNotificationRead is the only call here that writes to
 * the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using Galvifen.Freedom7.Mobile.Services.Services.BaseHttp;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Services.Communications
{
    public class CommunicationsService : BaseHttpService, ICommunicationsService
    {
        public async Task<Advisor> GetCurrentAdvisor(int moveId)
        {
            string url = UrlConstants.GetAdvisor(moveId);

            return await HttpService.Get<Advisor>(url);
        }

        /// <summary>
        /// The server returns every recording for the move and filtering happens here, so a null
        /// filter, or one with no values set, returns the full list.
        /// </summary>
        public async Task<List<Recording>> GetRecordings(int moveId, RecordingFilterParameters filter)
        {
            string url = UrlConstants.GetRecordings(moveId);

            var recordigns = await HttpService.Get<List<Recording>>(url);

            if (filter != null)
            {
                if (filter.RecordingType.HasValue)
                {
                    recordigns = recordigns.Where(s => s.RecordingType == filter.RecordingType).ToList();
                }

                // Bounds compare the calendar date of StartTime, so both ends are inclusive by
                // day. For example, with FromDate and ToDate both 3 March at midnight, a recording
                // at 3 March 18:40 has Date 3 March and passes both checks.
                if (filter.FromDate.HasValue)
                {
                    recordigns = recordigns.Where(s => s.StartTime.Date >= filter.FromDate).ToList();
                }

                if (filter.ToDate.HasValue)
                {
                    recordigns = recordigns.Where(s => s.StartTime.Date <= filter.ToDate).ToList();
                }
            }

            return recordigns;
        }

        public async Task<string> GetSensitiveFileStatus(int moveId)
        {
            string url = UrlConstants.GetSensitiveFileStatus(moveId);

            return await HttpService.Get<string>(url);
        }

        public async Task<string> GetSensitiveFileMessage(int moveId)
        {
            string url = UrlConstants.GetSensitiveFileMessage(moveId);

            return await HttpService.Get<string>(url);
        }

        public async Task<List<EmailInfo>> GetEmails(int moveId, CorrespondenceFilterParameters filter)
        {
            string url = UrlConstants.GetEmails(moveId);

            return await HttpService.Get<List<EmailInfo>>(url);
        }

        public async Task<string> GetEmailBody(int moveId, string emailId)
        {
            string url = UrlConstants.GetEmailBody(moveId, emailId);

            return await HttpService.Get<string>(url);
        }

        /// <summary>
        /// Downloads the whole email list with an empty filter and picks the entry whose Id
        /// matches; First throws InvalidOperationException when no email has that id.
        /// </summary>
        public async Task<EmailInfo> GetEmailInfo(int moveId, string emailId)
        {
            var filter = new CorrespondenceFilterParameters();
            var emails = await GetEmails(moveId, filter);

            return emails.First(s => s.Id == emailId);
        }

        public async Task<List<ChatInfo>> GetChats(int moveId, CorrespondenceFilterParameters filter)
        {
            string url = UrlConstants.GetChats(moveId);

            return await HttpService.Get<List<ChatInfo>>(url);
        }

        public async Task<List<ChatMessage>> GetChatMessages(int moveId, string chatId)
        {
            string url = UrlConstants.GetChatMessages(moveId, chatId);

            return await HttpService.Get<List<ChatMessage>>(url);
        }

        /// <summary>
        /// Uses the same client-side narrowing as GetRecordings, applied to the date part of each
        /// notification's Date; there is no type filter here.
        /// </summary>
        public async Task<List<Notification>> GetNotifications(int moveId, NotificationFilterParameters filter)
        {
            string url = UrlConstants.GetNotifications(moveId);

            var notifications = await HttpService.Get<List<Notification>>(url);

            if (filter != null)
            {
                if (filter.FromDate.HasValue)
                {
                    notifications = notifications.Where(s => s.Date.Date >= filter.FromDate).ToList();
                }

                if (filter.ToDate.HasValue)
                {
                    notifications = notifications.Where(s => s.Date.Date <= filter.ToDate).ToList();
                }
            }

            return notifications;
        }

        /// <summary>
        /// Marks the notification read with a PUT whose body is an empty string, so the ids travel
        /// in the URL only.
        /// </summary>
        public async Task SetNotificationRead(int moveId, int notificationId)
        {
            string url = UrlConstants.SetNotificationAsRead(moveId, notificationId);
            await HttpService.Put(url, string.Empty);
        }

        public async Task<byte[]> GetImage(string url)
        {
            return new byte [0];
        }

        public async Task<Recording> GetNextRecording(Recording current)
        {
            await Task.Delay(10);
            return null;
        }

        public async Task<Recording> GetPreviousRecording(Recording current)
        {
            await Task.Delay(10);
            return null;
        }
    }
}
