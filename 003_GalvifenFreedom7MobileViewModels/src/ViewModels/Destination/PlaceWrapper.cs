/*
 * Flat, bindable record for one place in a category list, built from a Google place result by the
 * list view models.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Google_API;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Destination
{
    public class PlaceWrapper
    {
        /// <summary>
        /// Back-reference to the owning list; only the restaurant list sets it, the school and
        /// store lists leave it null.
        /// </summary>
        public PlacesByCategoryViewModel PlacesByCategoryViewModel { get; set; }
        public GoogleGeometry Geometry { get; set; }
        public string Name { get; set; }
        public string Place_Id { get; set; }
        /// <summary>
        /// One display string: the place's type tags joined with " · ", underscores turned into
        /// spaces.
        /// </summary>
        public string Types { get; set; }
        public double? Rating { get; set; }
        public string PhoneNumber { get; set; }
        public string WebSite { get; set; }
        public string Address { get; set; }
    }
}
