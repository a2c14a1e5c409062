/*
 * PMV travel allowance values for a claim: an optional total distance with a description, a
 * mileage total, the vehicles, the vehicle types to choose from, an add-vehicle button flag and
 * two receipt ids.
 */
using System.Collections.Generic;

namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class ClaimPMVTravelAllowances
    {
        public bool ShowTotalTravelDistance { get; set; }
        public decimal TotalTravelDistance { get; set; }
        public string DescriptionOfDistance { get; set; }
        public decimal MileageTotal { get; set; }
        public List<ClaimPMVTravelVehicle> Vehicles { get; set; }

        public List<DictionaryItem> AvailableVehicleTypes { get; set; }

        public bool ShowAddVehicleButton { get; set; }

        public int OnSiteReceiptID { get; set; }
        public int TotalDistancaeReceiptID { get; set; }
    }
}
