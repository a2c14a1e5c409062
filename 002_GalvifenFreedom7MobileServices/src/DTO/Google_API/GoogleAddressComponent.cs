namespace Galvifen.Freedom7.Mobile.Services.DTO.Google_API
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>
    /// Google Address Component DTO Model
    /// </summary>
    public class GoogleAddressComponent
    {
        /// <summary>
        /// Gets or sets Long Name
        /// </summary>
        [JsonProperty("long_name")]
        public string LongName { get; set; }

        /// <summary>
        /// Gets or sets Short Name
        /// </summary>
        [JsonProperty("short_name")]
        public string ShortName { get; set; }

        /// <summary>
        /// Gets or sets Types
        /// </summary>
        [JsonProperty("types")]
        public List<string> Types { get; set; }
    }
}
