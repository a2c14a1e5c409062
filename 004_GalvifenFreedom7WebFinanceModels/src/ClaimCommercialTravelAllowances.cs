/*
 * Commercial travel allowance values for a claim: the transport to the commercial carrier, the
 * registration province, the distance, mileage total and rate, a warning, the mileage country and
 * city, and a receipt id.
 */
namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class ClaimCommercialTravelAllowances
    {
        public TransportToCommercialCarrierType TransportToCommercialCarrier { get; set; }
        public string ProvinceOfVehicleRegistrationId { get; set; }
        public decimal DistanceToCommercialCarrier { get; set; }
        public decimal MileageTotal { get; set; }
        public decimal MileageRate { get; set; }
        public string WarningMessage { get; set; }
        public string MileageCountry { get; set; }
        public string MileageCity { get; set; }
        public int ReceiptID { get; set; }
    }
}
