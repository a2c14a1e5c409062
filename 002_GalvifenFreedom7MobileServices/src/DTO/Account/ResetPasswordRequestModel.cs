/*
 * Email and security question for starting a password reset.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Account
{
    public class ResetPasswordRequestModel
    {
        public string Email { get; set; }
        public string SecurityQuestion { get; set; }
    }
}
