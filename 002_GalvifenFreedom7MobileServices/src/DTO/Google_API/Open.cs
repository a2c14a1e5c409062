namespace Galvifen.Freedom7.Mobile.Services.DTO.Google_API
{
    /// <summary>
    /// Google Open DTO Model
    /// </summary>
    public class Open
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
