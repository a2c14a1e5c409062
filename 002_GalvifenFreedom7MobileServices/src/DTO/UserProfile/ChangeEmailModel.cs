namespace Galvifen.Freedom7.Mobile.Services.DTO.UserProfile
{
    /// <summary>
    /// Model that represents information about change email data.
    /// </summary>
    public class ChangeEmailModel
    {
        /// <summary>
        /// Get or set new email address
        /// </summary>
        public string NewEmail { get; set; }

        /// <summary>
        /// Get or set Password
        /// </summary>
        public string Password { get; set; }
    }
}
