/*
 * Holds marital status, spouse and dependents. Clone copies the object, then replaces Spouse and
 * Dependents with copies so that edits to them stay apart from the original.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile
{
    using System.Collections.Generic;
    using System.Linq;

    public class MoveProfileFamilyDetails
    {
        public string MaritalStatusId { get; set; }

        public PersonData Spouse { get; set; } = null;

        public bool? IsServiceCouple { get; set; }

        public string SpouseMoveNumber { get; set; }

        public bool HasDependents { get; set; }

        public List<Dependent> Dependents { get; set; } = null;

        public bool IsDisclosureInfromation { get; set; }

        public MoveProfileFamilyDetails Clone()
        {
            var clone = (MoveProfileFamilyDetails)this.MemberwiseClone();

            if (this.Spouse != null)
            {
                clone.Spouse = this.Spouse.Clone();
            }

            if (this.Dependents != null)
            {
                // Builds a new list from each dependent's Clone, so adding or removing entries on
                // the clone leaves the original's list unchanged. A null list stays null.
                clone.Dependents = this.Dependents.Select(dep => dep.Clone()).ToList();
            }

            return clone;
        }
    }
}
