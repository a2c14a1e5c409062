/*
 * The notification count is a nullable int; internal and external notifications come back as
 * strings.
 */
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    public interface INotificationService
    {
        Task<int?> GetNotificationsCount(int moveId);
        Task<string> GetInternalNotification();
        Task<string> GetExternalNotification();
    }
}
