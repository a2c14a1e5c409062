namespace Galvifen.Freedom7.Mobile.Services.DTO.Google_API
{
    /// <summary>
    /// Google id model
    /// </summary>
    public class GoogleId
    {
        /// <summary>
        /// Gets or sets Place Id
        /// </summary>
        public string Place_id { get; set; }

        /// <summary>
        /// Gets or sets Scope
        /// </summary>
        public string Scope { get; set; }
    }
}
