/*
 * Who a trip entry is for: member (0), dependents or spouse.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Trips
{
    public enum PersonDataType
    {
        Member = 0,
        Dependents = 1,
        Spouse = 2
    }
}
