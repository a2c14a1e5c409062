/*
 * Optional sort choice for a trip list; null means no sort id is given.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Trips
{
    public class TripFilterParameters
    {
        public int? SortById { get; set; }
    }
}
