/*
 * Email and reCAPTCHA token for a forgotten-password request.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Account
{
    public class ForgotPasswordModel
    {
        public string Email { get; set; }
        public string RecaptchaToken { get; set; }
    }
}
