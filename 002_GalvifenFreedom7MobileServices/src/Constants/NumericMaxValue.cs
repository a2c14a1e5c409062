/*
 * Upper bounds, as int constants, for years of service, number of rooms and number of pets.
 */
namespace Galvifen.Freedom7.Mobile.Services.Constants
{
    public static class NumericMaxValue
    {
        public const int YearsOfService = 50;
        public const int NumberofRooms = 20;
        public const int NumberOfPets = 99;
    }
}
