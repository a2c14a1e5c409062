namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    /// <summary>
    /// Keys of texts the claim pages read through the text provider.
    /// </summary>
    public static class TextStrings
    {
        public const string CAMERA = nameof(CAMERA);
        public const string CLAIMS_OF = nameof(CLAIMS_OF);
        public const string DOCUMENTS = nameof(DOCUMENTS);
        public const string DOCUMENTUPLOAD_CANCELBTN = nameof(DOCUMENTUPLOAD_CANCELBTN);
        public const string MOBILE_RECEIPTS = nameof(MOBILE_RECEIPTS);
        public const string PHOTOS = nameof(PHOTOS);
        public const string YOUR_CLAIM_NOT_SUBMITTED = nameof(YOUR_CLAIM_NOT_SUBMITTED);
    }
}
