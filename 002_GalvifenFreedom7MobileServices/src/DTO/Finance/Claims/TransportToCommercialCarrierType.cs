/*
 * Two transport kinds with implicit numbers: PMV is 0 and Other is 1.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims
{
    public enum TransportToCommercialCarrierType
    {
        PMV,
        Other
    }
}
