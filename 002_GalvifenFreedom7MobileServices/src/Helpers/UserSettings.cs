namespace Galvifen.Freedom7.Mobile.Services.Helpers
{
    /// <summary>
    /// The signed-in member's contact details, read at sign-in: the phones of the current move's
    /// profile and the e-mail address signed in with.
    /// </summary>
    public static class UserSettings
    {
        public static string HomePhone { get; set; }

        /// <summary>
        /// The mobile phone, else the work phone.
        /// </summary>
        public static string CellOrOtherPhone { get; set; }

        public static string EmailAddress { get; set; }
    }
}
