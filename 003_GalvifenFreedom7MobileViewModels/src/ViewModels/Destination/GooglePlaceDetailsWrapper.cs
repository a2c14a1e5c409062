/*
 * Plain data holder for a place's details as shown on screen, filled by
 * DestinationViewModel.SetPlaceDetails.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Google_API;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Destination
{
    public class GooglePlaceDetailsWrapper
    {
        public string Address { get; set; }
        public string PhoneNumber { get; set; }
        public GoogleGeometry Geometry { get; set; }
        /// <summary>
        /// Holds the downloaded icon bytes rather than the icon's URL.
        /// </summary>
        public byte[] Icon { get; set; }
        public string PhoneNumberInternational { get; set; }
        public string Name { get; set; }
        public string PlaceId { get; set; }
        public string Scope { get; set; }
        public double Rating { get; set; }
        /// <summary>
        /// Already joined into one display string rather than kept as a list.
        /// </summary>
        public string Types { get; set; }
        public string Url { get; set; }
        public string Vicinity { get; set; }
        public string Website { get; set; }
        public string OpenHoursInfo { get; set; }
    }
}
