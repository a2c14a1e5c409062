namespace Galvifen.Freedom7.Mobile.Services.DTO.Google_API
{
    /// <summary>
    /// Google Geocoding DTO
    /// </summary>
    public class GoogleGeocoding
    {
        /// <summary>
        /// Gets or sets Geometry
        /// </summary>
        public GoogleGeometry Geometry { get; set; }
    }
}
