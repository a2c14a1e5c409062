/*
 * Holds one planning session for display, either empty or copied from a SessionDetails record. The
 * copying constructor adds the localized text for the EASTERNTIMEABBREVIATION key to the meeting
 * time string. It reads that text through TextSource, which is created on first use.
 * CanEditOrDelete is worked out from Status on each read rather than stored.
 */
using System;
using Galvifen.Freedom7.Mobile.Services.DTO.PlanningSessions;
using MvvmCross.Localization;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PlanningSessions.SessionList
{
    public class SessionInfo : MvxNotifyPropertyChanged
    {
        private IMvxLanguageBinder _textSource;
        public IMvxLanguageBinder TextSource
        {
            get
            {
                return _textSource ?? (_textSource = new MvxLanguageBinder(null, null));
            }
        }

        public int Id { get; set; }
        public int MoveId { get; set; }
        public DateTime MeetingDateTime { get; set; }
        /// <summary>
        /// True only when Status is exactly "Confirmed" or "New". String equality is ordinal and
        /// case-sensitive, so "confirmed" or null gives false.
        /// </summary>
        public bool CanEditOrDelete => 
            (Status == "Confirmed" || Status == "New");
        public string PrefPh { get; set; }
        public string PhoneNum { get; set; }
        public string Notes { get; set; }
        public string Status { get; set; }
        public string PrefCommChannel { get; set; }
        public string MeetingDateTimeString { get; set; }
        public int InventoryID { get; set; }
        public int? PersonId { get; set; }
        public string AreaCode { get; set; }
        public string CancelledBy { get; set; }

        public SessionInfo()
        {
        }

        public SessionInfo(SessionDetails model)
        {
            Id = model.Id;
            MoveId = model.MoveId;
            MeetingDateTime = model.MeetingDateTime;
            PrefPh = model.PrefPh;
            PhoneNum = model.PhoneNum;
            Notes = model.Notes;
            Status = model.Status;
            PrefCommChannel = model.PrefCommChannel;
            // A single space always separates the two parts. C# concatenation treats null as
            // empty, so a null source string still leaves that leading space.
            MeetingDateTimeString = model.MeetingDateTimeString + " " + TextSource.GetText("EASTERNTIMEABBREVIATION");
            // InventoryID must have a value here, because reading Value on an empty nullable
            // throws InvalidOperationException.
            InventoryID = model.InventoryID.Value;
            PersonId = model.PersonId;
            AreaCode = model.AreaCode;
            CancelledBy = model.CancelledBy;
        }
    }
}
