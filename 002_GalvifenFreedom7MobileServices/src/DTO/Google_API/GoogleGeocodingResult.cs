namespace Galvifen.Freedom7.Mobile.Services.DTO.Google_API
{
    using System.Collections.Generic;

    /// <summary>
    /// Google Geocoding Result Model
    /// </summary>
    public class GoogleGeocodingResult
    {
        /// <summary>
        /// Gets or sets Results
        /// </summary>
        public List<GoogleGeocoding> Results { get; set; }

        /// <summary>
        /// Gets or sets Status
        /// </summary>
        public string Status { get; set; }
    }
}
