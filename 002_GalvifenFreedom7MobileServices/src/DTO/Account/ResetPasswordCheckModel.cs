/*
 * Confirmation code sent to check a password reset.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Account
{
    public class ResetPasswordCheckModel
    {
        public string ConfirmationCode { get; set; }
    }
}
