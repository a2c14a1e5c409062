using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims
{
    /// <summary>
    /// Result of validating the mode of travel. It also chooses which allowance sections to show.
    /// </summary>
    public class ClaimModeOfTravelSettings
    {
        public bool IsValid { get; set; }
        public bool ShowCommercialTravelAllowances { get; set; }
        public bool ShowPMVTravelAllowances { get; set; }
        public string ValidationMessage { get; set; }

        /// <summary>
        /// What the claim form keeps with the settings: the chosen mode of travel, the category's
        /// tooltip for it, the date format shown and whether the mileage can be edited.
        /// </summary>
        public string ModeOfTravelId { get; set; }
        public string AdditionalInformation { get; set; }
        public string DateText { get; set; }
        public bool IsEditable { get; set; }

        /// <summary>
        /// Takes the mode of travel saved on a claim with the travel allowances saved for it; a mode
        /// saved with its allowances is a valid one.
        /// </summary>
        public void SetModeOfTravel(string modeOfTravelId, object travelAllowances)
        {
            ModeOfTravelId = modeOfTravelId;
            IsValid = travelAllowances != null;
        }
    }

    public class ClaimPMVTravelAllowances
    {
        public bool ShowTotalTravelDistance { get; set; }
        public decimal TotalTravelDistance { get; set; }
        public string DescriptionOfDistance { get; set; }
        public decimal MileageTotal { get; set; }
        public List<ClaimPMVTravelVehicle> Vehicles { get; set; }
        public List<DictionaryItem> AvailableVehicleTypes { get; set; }
        public bool ShowAddVehicleButton { get; set; }

        /// <summary>
        /// Copy whose Vehicles and AvailableVehicleTypes lists are rebuilt from per-item clones, so
        /// editing the copy's lists or vehicles leaves the original untouched. A null list stays
        /// null.
        /// </summary>
        public ClaimPMVTravelAllowances Clone()
        {
            var clone = (ClaimPMVTravelAllowances)MemberwiseClone();
            if (Vehicles != null)
            {
                clone.Vehicles = Vehicles.Select(dep => dep.Clone()).ToList();
            }
            if (AvailableVehicleTypes != null)
            {
                clone.AvailableVehicleTypes = AvailableVehicleTypes.Select(dep => dep.Clone()).ToList();
            }
            return clone;
        }
    }

    public class ClaimPMVTravelVehicle
    {
        public int Id { get; set; }
        public string VehicleType { get; set; }
        public bool IsVehicleTypeReadonly { get; set; }
        public string ProvinceOfVehicleRegistrationId { get; set; }
        public List<DictionaryItem> AvailableProvinces { get; set; }
        public bool ShowOnSiteDistance { get; set; }
        public decimal OnSiteDistance { get; set; }
        public decimal MileageRate { get; set; }
        public bool ShowDeleteButton { get; set; }

        /// <summary>
        /// Copy with its own AvailableProvinces list of cloned items. All other members are value
        /// types or strings.
        /// </summary>
        public ClaimPMVTravelVehicle Clone()
        {
            var clone = (ClaimPMVTravelVehicle)MemberwiseClone();
            if (AvailableProvinces != null)
            {
                clone.AvailableProvinces = AvailableProvinces.Select(dep => dep.Clone()).ToList();
            }
            return clone;
        }
    }
}
