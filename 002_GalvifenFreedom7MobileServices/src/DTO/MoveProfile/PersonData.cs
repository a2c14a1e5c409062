/*
 * Holds one person's names, TIN, birth date, gender and relocating flag. The family details keep
 * the spouse in this type.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile
{
    using System;

    public class PersonData
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string MiddleName { get; set; }

        public string TIN { get; set; }

        public DateTimeOffset? DateOfBirth { get; set; } = null;

        public string Gender { get; set; }

        public bool IsRelocating { get; set; }

        // Clone the object
        public PersonData Clone()
        {
            // Every field is a string, a bool or a nullable date, so this memberwise copy is fully
            // independent of the original.
            return (PersonData)this.MemberwiseClone();
        }
    }
}
