namespace Galvifen.Freedom7.Mobile.Services.DTO.Google_API
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>
    /// Google Place Details DTO Model
    /// </summary>
    public class GooglePlaceDetails
    {
        /// <summary>
        /// Gets or sets Address Components
        /// </summary>
        [JsonProperty("address_components")]
        public List<GoogleAddressComponent> AddressComponents { get; set; }

        /// <summary>
        /// Gets or sets Address
        /// </summary>
        [JsonProperty("formatted_address")]
        public string Address { get; set; }

        /// <summary>
        /// Gets or sets Phone Number
        /// </summary>
        [JsonProperty("formatted_phone_number")]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Gets or sets Geometry
        /// </summary>
        [JsonProperty("geometry")]
        public GoogleGeometry Geometry { get; set; }

        /// <summary>
        /// Gets or sets Icon
        /// </summary>
        [JsonProperty("icon")]
        public string Icon { get; set; }

        /// <summary>
        /// Gets or sets Id
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets International Phone Number
        /// </summary>
        [JsonProperty("international_phone_number")]
        public string PhoneNumberInternational { get; set; }

        /// <summary>
        /// Gets or sets Name
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets Place Id
        /// </summary>
        [JsonProperty("place_id")]
        public string PlaceId { get; set; }

        /// <summary>
        /// Gets or sets Scope
        /// </summary>
        [JsonProperty("scope")]
        public string Scope { get; set; }

        /// <summary>
        /// Gets or sets Rating
        /// </summary>
        [JsonProperty("rating")]
        public double Rating { get; set; }

        /// <summary>
        /// Gets or sets Reference
        /// </summary>
        [JsonProperty("reference")]
        public string Reference { get; set; }

        /// <summary>
        /// Gets or sets Types
        /// </summary>
        [JsonProperty("types")]
        public List<string> Types { get; set; }

        /// <summary>
        /// Gets or sets Url
        /// </summary>
        [JsonProperty("url")]
        public string Url { get; set; }

        /// <summary>
        /// Gets or sets Vicinity
        /// </summary>
        [JsonProperty("vicinity")]
        public string Vicinity { get; set; }

        /// <summary>
        /// Gets or sets Website
        /// </summary>
        [JsonProperty("website")]
        public string Website { get; set; }

        /// <summary>
        /// Gets or sets Opening Hours
        /// </summary>
        [JsonProperty("opening_hours")]
        public GoogleOpeningHours OpeningHours { get; set; }

        /// <summary>
        /// Gets or sets Photos
        /// </summary>
        public List<GooglePhoto> Photos { get; set; }
    }
}
