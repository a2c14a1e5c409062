namespace Galvifen.Freedom7.Mobile.Services.DTO.Google_API
{
    /// <summary>
    /// Google Place Details Result Model
    /// </summary>
    public class GooglePlaceDetailsResult
    {
        /// <summary>
        /// Gets or sets Result
        /// </summary>
        public GooglePlaceDetails Result { get; set; }

        /// <summary>
        /// Gets or sets Status
        /// </summary>
        public string Status { get; set; }
    }
}
