/*
 * Figures for the travel allowance to reach a commercial carrier: transport type, registration
 * province, distance, mileage total and rate, and a warning.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims
{
    public class ClaimCommercialTravelAllowances
    {
        public TransportToCommercialCarrierType TransportToCommercialCarrier { get; set; }
        public string ProvinceOfVehicleRegistrationId { get; set; }
        public decimal DistanceToCommercialCarrier { get; set; }
        public decimal MileageTotal { get; set; }
        public decimal MileageRate { get; set; }
        public string WarningMessage { get; set; }

        /// <summary>
        /// MemberwiseClone makes a shallow copy; the decimals are copied by value and strings are
        /// immutable, so assigning fields on the copy leaves the original unchanged.
        /// </summary>
        public ClaimCommercialTravelAllowances Clone()
        {
            return (ClaimCommercialTravelAllowances)MemberwiseClone();
        }
    }
}
