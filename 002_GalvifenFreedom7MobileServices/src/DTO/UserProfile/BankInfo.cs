namespace Galvifen.Freedom7.Mobile.Services.DTO.UserProfile
{
    /// <summary>
    /// Bank entry that pairs a bank's identifier with its display name.
    /// </summary>
    public class BankInfo
    {
        /// <summary>
        /// Get or set BankId
        /// </summary>
        public string BankId { get; set; }

        /// <summary>
        /// Get or set Bank name
        /// </summary>
        public string BankName { get; set; }
    }
}
