/*
 * Person on a trip with id, type, name, tax id, birth date, gender and relocation flag.
 */
using System;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Trips
{
    public class TripPersonDataModel
    {
        public int PersonId { get; set; }

        public PersonDataType Type { get; set; }

        public string Name { get; set; }

        public string TIN { get; set; }

        public DateTimeOffset? DateOfBirth { get; set; }

        public string Gender { get; set; }

        public bool IsRelocating { get; set; }
    }
}
