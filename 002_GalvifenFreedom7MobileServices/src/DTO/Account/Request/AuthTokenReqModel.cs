/*
 * Email and password sent to obtain an auth token.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Account.Request
{
    public class AuthTokenReqModel
    {
        public string Email { get; set; }
        public string Password { get; set; }
    }
}
