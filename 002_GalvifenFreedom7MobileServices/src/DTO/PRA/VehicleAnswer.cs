/*
 * Vehicle entry as answered: intention, registration, province, model, plate, type id and VIN.
 */
using Newtonsoft.Json;

namespace Galvifen.Freedom7.Mobile.Services.DTO.PRA
{
    public class VehicleAnswer
    {
        /// <summary>
        /// VehicleNumber is not written to JSON because of JsonIgnore.
        /// </summary>
        [JsonIgnore]
        public int VehicleNumber { get; set; }

        public string Intention { get; set; }

        /// <summary>
        /// IsRegistered is written through ToStringJsonConverter.
        /// </summary>
        [JsonConverter(typeof(ToStringJsonConverter))]
        public bool IsRegistered { get; set; }

        public string ProvinceId { get; set; }

        public string Province { get; set; }

        public string Model { get; set; }

        public string PlateNumber { get; set; }

        public string TypeId { get; set; }

        public string VIN { get; set; }
    }
}
