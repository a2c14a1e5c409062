namespace Galvifen.Freedom7.Mobile.Services.DTO.Google_API
{
    /// <summary>
    /// Google Geometry DTO Model
    /// </summary>
    public class GoogleGeometry
    {
        /// <summary>
        /// Gets or sets Location
        /// </summary>
        public GoogleLocation Location { get; set; }

        /// <summary>
        /// Gets or sets ViewPort
        /// </summary>
        public GoogleViewport Viewport { get; set; }
    }
}
