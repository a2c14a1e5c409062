namespace Galvifen.Freedom7.Mobile.Services.DTO.Google_API
{
    using System.Collections.Generic;

    /// <summary>
    /// Google Places Result Model
    /// </summary>
    public class GooglePlacesResult
    {
        /// <summary>
        /// Gets or sets Next Page Token
        /// </summary>
        public string Next_page_token { get; set; }

        /// <summary>
        /// gets or sets Result List
        /// </summary>
        public List<GooglePlace> Results { get; set; }

        /// <summary>
        /// Gets or sets Status
        /// </summary>
        public string Status { get; set; }
    }
}
