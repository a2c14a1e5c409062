/*
 * Carries why the login screen opened, either an expired token or an error with its message.
 */
namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication
{
    public class LoginParameter
    {
        public bool IsTokenExpired { get; set; }

        public string Message { get; set; }
    }
}
