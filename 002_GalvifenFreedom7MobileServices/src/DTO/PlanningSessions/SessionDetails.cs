/*
 * A planning session for a move: time, language, category, contact choices, notes, status and who
 * cancelled it.
 */
using System;

namespace Galvifen.Freedom7.Mobile.Services.DTO.PlanningSessions
{
    public class SessionDetails
    {
        public Int32 Id { get; set; }

        public Int32 MoveId { get; set; }

        /// <summary>
        /// The meeting time is held both as a DateTime and as text in MeetingDateTimeString;
        /// neither is derived from the other here.
        /// </summary>
        public System.DateTime MeetingDateTime { get; set; }


        public string PrefLang { get; set; }

        public string Category { get; set; }

        public string CategoryDesc { get; set; }

        public string PrefPh { get; set; }

        public string PhoneNum { get; set; }

        public string Notes { get; set; }

        public string Status { get; set; }

        public string PrefCommChannel { get; set; }

        public string MeetingDateTimeString { get; set; }

        /// <summary>
        /// InventoryID and PersonId are nullable, so a session may come without an inventory slot
        /// or a person.
        /// </summary>
        public int? InventoryID { get; set; }

        public int? PersonId { get; set; }

        /// <summary>
        /// AreaCode and PhoneNum hold the number in separate parts.
        /// </summary>
        public string AreaCode { get; set; }

        public string CancelledBy { get; set; }

        public string NotificationDescription { get; set; }

        public string FirstName { get; set; }

        public string IntermediateType { get; set; }
    }
}
