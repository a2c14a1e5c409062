/*
 * Confirmation code, security answer and new password that complete a reset.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Account
{
    public class ResetPasswordModel
    {
        public string ConfirmationCode { get; set; }
        public string SecurityQuestionAnswer { get; set; }
        public string NewPassword { get; set; }
    }
}
