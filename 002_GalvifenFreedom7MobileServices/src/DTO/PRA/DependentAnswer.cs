/*
 * Dependent entry as written in an answer, with name, tax id, birth date, gender, relationship and
 * relocation flag.
 */
using System;
using Newtonsoft.Json;

namespace Galvifen.Freedom7.Mobile.Services.DTO.PRA
{
    public class DependentAnswer
    {
        /// <summary>
        /// The number is kept only in memory, since JsonIgnore leaves it out of the JSON.
        /// </summary>
        [JsonIgnore]
        public int DependentNumber { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }

        public string TIN { get; set; }

        /// <summary>
        /// The birth date and relocation flag are written through ToStringJsonConverter.
        /// </summary>
        [JsonConverter(typeof(ToStringJsonConverter))]
        public DateTimeOffset? DateOfBirth { get; set; }

        public string Gender { get; set; }

        public string RelationshipToMember { get; set; }

        [JsonConverter(typeof(ToStringJsonConverter))]
        public bool? IsRelocating { get; set; }
    }
}
