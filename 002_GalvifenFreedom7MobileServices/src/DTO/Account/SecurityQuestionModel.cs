/*
 * Security question text with its integer id.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Account
{
    public class SecurityQuestionModel
    {
        public int SecurityQuestionId { get; set; }
        public string SecurityQuestion { get; set; }
    }
}
