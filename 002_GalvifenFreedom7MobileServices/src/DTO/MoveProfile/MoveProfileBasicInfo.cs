/*
 * Holds a move member's basic profile: names, phones, emails, flags, move dates and the list of
 * past move types. Clone gives a shallow copy that can be edited next to the original.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;

    public class MoveProfileBasicInfo
    {
        public string MoveType { get; set; }

        public string MoveTypeId { get; set; }

        public string MoveNumber { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string MiddleName { get; set; }

        public int? YearsOfService { get; set; }

        public string HomePhone { get; set; }

        public string WorkPhone { get; set; }

        public string MobilePhone { get; set; }

        public DateTimeOffset? DateOfBirth { get; set; }

        public string TIN { get; set; }

        public string Gender { get; set; }

        public bool? FirstMoveAfterEnrolment { get; set; }

        public bool? LocatedInThirdLocation { get; set; }

        public bool? Reservist { get; set; }

        public string GalvifenMoveTypeId { get; set; }

        public string AlternateEmail1 { get; set; }

        public string AlternateEmail2 { get; set; }

        public string AlternateEmail3 { get; set; }

        public DateTime CafPolicyDate { set; get; }

        public bool? relocatingHGE { get; set; }

        public bool? isMedicalRelease { get; set; }

        public bool isUnAccompanied { get; set; }

        /// <summary>
        /// Starts as null rather than an empty list, so readers must check for null before going
        /// through the history.
        /// </summary>
        public List<MoveTypeHistory> MoveTypeHistory { get; set; } = null;

        public DateTimeOffset? COSDate { get; set; }

        // Clone the object
        public MoveProfileBasicInfo Clone()
        {
            // MemberwiseClone copies every field as it stands, so the clone and the original share
            // the same MoveTypeHistory list. Strings and value fields stay independent.
            return (MoveProfileBasicInfo)this.MemberwiseClone();
        }
    }
}
