namespace Galvifen.Freedom7.Mobile.Services.DTO.Account
{
    /// <summary>
    /// Step two of the reset; the flag tells whether the code entered passed.
    /// </summary>
    public class ResetPasswordRequestStep2Model
    {
        public string Email { get; set; }
        public string SecurityQuestion { get; set; }

        public bool ConfirmationCodeIsValid { get; set; }

        /// <summary>
        /// The checked code's id, which step 3 is sent for.
        /// </summary>
        public int Id { get; set; }
    }
}
