/*
 * Holds vehicle, pet and household-goods location details for the move profile. VehicleInfo
 * describes one vehicle.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    public class MoveProfileMiscellaneous
    {
        public List<VehicleInfo> Vehicles { get; set; } = null;

        public int? RelocatingPetsNumber { get; set; }

        public string MethodOfPetsTravelId { get; set; }

        public string TypeOfPets { get; set; }

        public AddressInfo LocationOfHGandE { get; set; } = null;

        public bool HasLocationOfHGandE { get; set; }

        public MoveProfileMiscellaneous Clone()
        {
            // This is a shallow copy. The clone shares the Vehicles list and the LocationOfHGandE
            // object with the original, so a change made through one shows in the other.
            return (MoveProfileMiscellaneous)this.MemberwiseClone();
        }
    }

    public class VehicleInfo
    {
        public int VehicleId { get; set; }

        /// <summary>
        /// Json.NET skips this when writing and reading JSON, so it only holds a value the app sets
        /// locally.
        /// </summary>
        [JsonIgnore]
        public int VehicleNumber { get; set; }

        public string VehicleIntentionId { get; set; }
        
        public string ProvinceOfRegistrationId { get; set; }

        public string ProvinceOfRegistrationOther { get; set; }

        public string MakeModel { get; set; }

        public string PlateNumber { get; set; }

        public string VehicleTypeId { get; set; }

        public string VIN { get; set; }

        public bool IsRegistered { get; set; }
    }
}
