/*
 * Travel modes: air (0), train (1) or car rental (2).
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Trips
{
    public enum TripModeOfTravelType
    {
        Air = 0,
        Train = 1,
        CarRental = 2
    }
}
