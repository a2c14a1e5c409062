/*
 * Trip states numbered 0 to 4; Original is the default zero.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Trips
{
    public enum CurrentStatus
    {
        Original = 0,
        Active = 1,
        Edited = 2,
        Latest = 3,
        Started = 4
    }
}
