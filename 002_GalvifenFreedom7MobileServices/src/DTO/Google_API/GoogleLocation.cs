namespace Galvifen.Freedom7.Mobile.Services.DTO.Google_API
{
    /// <summary>
    /// Google Location Model
    /// </summary>
    public class GoogleLocation
    {
        /// <summary>
        /// Gets or sets Latitude
        /// </summary>
        public double Lat { get; set; }

        /// <summary>
        /// Gets or sets Longitude
        /// </summary>
        public double Lng { get; set; }
    }
}
