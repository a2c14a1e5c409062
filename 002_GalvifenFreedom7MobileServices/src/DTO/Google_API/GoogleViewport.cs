namespace Galvifen.Freedom7.Mobile.Services.DTO.Google_API
{
    /// <summary>
    /// Google view port
    /// </summary>
    public class GoogleViewport
    {
        /// <summary>
        /// Gets or sets NorthEast
        /// </summary>
        public GoogleLocation NorthEast { get; set; }

        /// <summary>
        /// Gets or sets SouthWest
        /// </summary>
        public GoogleLocation SouthWest { get; set; }
    }
}
