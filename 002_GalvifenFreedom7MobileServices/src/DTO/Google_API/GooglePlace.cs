namespace Galvifen.Freedom7.Mobile.Services.DTO.Google_API
{
    using System.Collections.Generic;

    /// <summary>
    /// Google Place DTO Model
    /// </summary>
    public class GooglePlace
    {
        /// <summary>
        /// Gets or sets Geometry
        /// </summary>
        public GoogleGeometry Geometry { get; set; }

        /// <summary>
        /// Gets or sets Icon
        /// </summary>
        public string Icon { get; set; }

        /// <summary>
        /// Gets or sets Id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets Opening_Hours
        /// </summary>
        public GoogleOpeningHours Opening_hours { get; set; }

        /// <summary>
        /// Gets or sets Photos
        /// </summary>
        public List<GooglePhoto> Photos { get; set; }

        /// <summary>
        /// Gets or sets Place_Id
        /// </summary>
        public string Place_Id { get; set; }

        /// <summary>
        /// Gets or sets Reference
        /// </summary>
        public string Reference { get; set; }

        /// <summary>
        /// Gets or sets Types
        /// </summary>
        public List<string> Types { get; set; }

        /// <summary>
        /// Gets or sets Vicinity
        /// </summary>
        public string Vicinity { get; set; }

        /// <summary>
        /// Gets or sets Rating
        /// </summary>
        public double? Rating { get; set; }

        /// <summary>
        /// Gets or sets Phone Number
        /// </summary>
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Gets or sets WebSite
        /// </summary>
        public string WebSite { get; set; }

        /// <summary>
        /// Gets or sets Formatted Address
        /// </summary>
        public string Formatted_Address { get; set; }
    }
}
