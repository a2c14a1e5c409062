/*
 * One vehicle in a PMV travel allowance: its type with a read-only flag, the registration province
 * with the provinces to choose from, an optional on-site distance, the mileage rate, a delete
 * button flag and the mileage country and city.
 */
using System.Collections.Generic;
namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class ClaimPMVTravelVehicle
    {
        public string VehicleType { get; set; }
        public bool IsVehicleTypeReadonly { get; set; }
        public string ProvinceOfVehicleRegistrationId { get; set; }
        public List<DictionaryItem> AvailableProvinces { get; set; }
        public bool ShowOnSiteDistance { get; set; }
        public decimal OnSiteDistance { get; set; }
        public decimal MileageRate { get; set; }
        public bool ShowDeleteButton { get; set; }
        public string MileageCountry { get; set; }
        public string MileageCity { get; set; }
    }
}
