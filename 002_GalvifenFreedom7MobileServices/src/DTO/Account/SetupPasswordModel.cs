/*
 * Email, password and chosen security question id with its answer for setting up a password.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Account
{
    public class SetupPasswordModel
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public int SecurityQuestionId { get; set; }
        public string SecurityQuestionAnswer { get; set; }
    }
}
