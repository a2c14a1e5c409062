namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Enum
{
    /// <summary>
    /// Receipt upload type.
    /// </summary>
    public enum ReceiptUploadType
    {
        /// <summary>
        /// Single.
        /// </summary>
        Single,
        /// <summary>
        /// Multiple.
        /// </summary>
        Multiple
    }
}
