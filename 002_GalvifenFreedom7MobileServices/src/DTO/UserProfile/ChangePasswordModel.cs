/*
 * Old and new password for a change.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.UserProfile
{
    public class ChangePasswordModel
    {
        public string NewPassword { get; set; }

        public string OldPassword { get; set; }
    }
}
