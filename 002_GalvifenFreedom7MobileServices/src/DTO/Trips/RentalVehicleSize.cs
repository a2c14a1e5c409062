/*
 * Rental vehicle size with an optional traveller range and its value.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Trips
{
    public class RentalVehicleSize
    {
        // Vehicle Details
        public int? MinTravelers { get; set; }

        public int? MaxTravelers { get; set; }

        public string Value { get; set; }
    }
}
