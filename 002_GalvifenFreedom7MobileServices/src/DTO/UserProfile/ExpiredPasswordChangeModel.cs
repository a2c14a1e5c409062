/*
 * New password, for a change of an expired one.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.UserProfile
{
    public class ExpiredPasswordChangeModel
    {
        public string NewPassword { get; set; }
    }
}
