/*
 * Contract for a move's communications: its advisor, call recordings, e-mails, chats and
 * notifications, each list filtered by its own parameter type. E-mails and chats are addressed by
 * string ids, while notifications use int ids. The recording navigation, image fetch and
 * sensitive-file checks sit beside these lists.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    public interface ICommunicationsService
    {
        Task<Advisor> GetCurrentAdvisor(int moveId);
        Task<List<Recording>> GetRecordings(int moveId, RecordingFilterParameters filter);
        Task<List<EmailInfo>> GetEmails(int moveId, CorrespondenceFilterParameters filter);
        Task<EmailInfo> GetEmailInfo(int moveId, string emailId);
        Task<string> GetEmailBody(int moveId, string emailId);
        Task<List<ChatInfo>> GetChats(int moveId, CorrespondenceFilterParameters filter);
        Task<List<ChatMessage>> GetChatMessages(int moveId, string chatId);
        Task<List<Notification>> GetNotifications(int moveId, NotificationFilterParameters filter);
        /// <summary>
        /// Takes a full URL rather than a move id and returns the raw bytes.
        /// </summary>
        Task<byte[]> GetImage(string url);
        Task SetNotificationRead(int moveId, int notificationId);
        /// <summary>
        /// Takes only the current recording, with no move id or filter, and returns its neighbour
        /// in either direction.
        /// </summary>
        Task<Recording> GetNextRecording(Recording current);
        Task<Recording> GetPreviousRecording(Recording current);
        Task<string> GetSensitiveFileStatus(int moveId);
        Task<string> GetSensitiveFileMessage(int moveId);
    }
}
