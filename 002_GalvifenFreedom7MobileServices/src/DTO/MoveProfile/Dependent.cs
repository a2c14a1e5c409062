/*
 * Dependent of the member, holding person data and a relationship id, with a clone that does not
 * share the person object.
 */
using Newtonsoft.Json;

namespace Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile
{
    public class Dependent
    {
        public int DependentId { get; set; }
       
        public PersonData Person { get; set; }

        public string RelationshipToMemberId { get; set; }

        [JsonIgnore]
        public int DependentNumber { get; set; }

        /// <summary>
        /// Person starts as an empty PersonData so that Clone and callers never find it null on a
        /// fresh instance.
        /// </summary>
        public Dependent()
        {
            Person = new PersonData();
        }

        public Dependent Clone()
        {
            var superficial = (Dependent)MemberwiseClone();
            // MemberwiseClone copies only the reference, so Person is cloned separately to keep
            // edits on the copy from reaching the original.
            superficial.Person = Person.Clone();
            return superficial;
        }
    }
}
