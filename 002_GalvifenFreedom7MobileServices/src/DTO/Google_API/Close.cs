namespace Galvifen.Freedom7.Mobile.Services.DTO.Google_API
{
    /// <summary>
    /// Google Close DTO Model
    /// </summary>
    public class Close
    {
        /// <summary>
        /// Gets or sets Day
        /// </summary>
        public int day { get; set; }

        /// <summary>
        /// Gets or sets Time
        /// </summary>
        public string time { get; set; }
    }
}
