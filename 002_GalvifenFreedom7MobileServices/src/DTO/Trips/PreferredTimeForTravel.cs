/*
 * Preferred part of day for travel, numbered 1 to 3; zero is unnamed.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Trips
{
    public enum PreferredTimeForTravel
    {
        Morning = 1,
        Afternoon = 2,
        Evening = 3
    }
}
