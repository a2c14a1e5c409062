namespace Galvifen.Freedom7.Mobile.Services.DTO.Google_API
{
    using Newtonsoft.Json;

    /// <summary>
    /// Google Photo DTO Model
    /// </summary>
    public class GooglePhoto
    {
        /// <summary>
        /// Gets or sets Height
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets Photo Reference
        /// </summary>
        [JsonProperty("photo_reference")]
        public string PhotoReference { get; set; }

        /// <summary>
        /// Gets or sets Width
        /// </summary>
        public int Width { get; set; }
    }
}
