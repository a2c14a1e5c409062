namespace Galvifen.Freedom7.Mobile.Services.DTO.Google_API
{
    /// <summary>
    /// Google Period DTO Model
    /// </summary>
    public class Period
    {
        /// <summary>
        /// Gets or sets Close
        /// </summary>
        public Close close { get; set; }

        /// <summary>
        /// Gets or sets Open
        /// </summary>
        public Open open { get; set; }
    }
}
