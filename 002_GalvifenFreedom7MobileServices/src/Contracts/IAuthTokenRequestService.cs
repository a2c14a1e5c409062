/*
 * Async sign-in with e-mail and password, token refresh and logout, each returning a bare Task.
 */
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    public interface IAuthTokenRequestService
    {
        Task RequestToken(string email, string password);
        Task RefreshToken();
        Task Logout();
    }
}
