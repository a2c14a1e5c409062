namespace Galvifen.Freedom7.Mobile.ViewModels.Constants
{
    /// <summary>
    /// Date formats shown by the claim screens.
    /// </summary>
    public static class DateFormats
    {
        /// <summary>
        /// Dates of claims, spelled out in the culture's month names, e.g. "March 14, 2024".
        /// </summary>
        public const string DefaultClaimFormat = "MMMM dd, yyyy";

        /// <summary>
        /// Dates in a claim's name, as the other claim names write them, e.g. "14-03-2024".
        /// </summary>
        public const string ClaimNameFormat = "dd-MM-yyyy";
    }
}
