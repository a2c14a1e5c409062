/*
 * Holds the refresh token sent to renew authentication.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Account.Request
{
    public class AuthTokenRefreshReqModel
    {
        public string RefreshToken { get; set; }
    }
}
