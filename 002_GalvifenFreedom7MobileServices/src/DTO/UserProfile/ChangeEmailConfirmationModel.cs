namespace Galvifen.Freedom7.Mobile.Services.DTO.UserProfile
{
    /// <summary>
    /// Model that represents information about change email confirmation data.
    /// </summary>
    public class ChangeEmailConfirmationModel
    {
        /// <summary>
        /// Get or set confirmation token
        /// </summary>
        public string ConfirmationCode { get; set; }
    }
}
