/*
 * Price levels of a place, from Free (0) to VeryExpensive (4).
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Google_API
{
    public enum GooglePlacePriceLevel
    {
        Free = 0,
        Inexpensive = 1,
        Moderate = 2,
        Expensive = 3,
        VeryExpensive = 4
    }
}
