/*
 * Groups sessions for the planning session list. A group built from a collection also carries a
 * copy of its first session's fields plus a status color for display. A titled group is created
 * empty with a header and key, then filled with Add or AddRange, each of which wraps a session DTO
 * in SessionInfo. The collection constructor also keeps the list view model, from which TextSource
 * is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.Services.DTO.PlanningSessions;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PlanningSessions.SessionList;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Localization;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PlanningSessions
{
   public class SessionGroup : ListModel<SessionInfo>
    {
        /// <summary>
        /// Set only by the collection constructor; the other constructors leave it null.
        /// </summary>
        private SessionListViewModel _viewModel;
        public IMvxLanguageBinder TextSource => _viewModel.TextSource;

        public int Id { get; set; }
        public int MoveId { get; set; }
        public DateTime MeetingDateTime { get; set; }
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
        public string Color { get; set; }

        /// <summary>
        /// The title of a titled group (open, current or past sessions, or one date); null for a
        /// group of one session made from it.
        /// </summary>
        public string HeaderText { get; }
        public string Key { get; }

        public SessionGroup()
        {
        }

        /// <summary>
        /// An empty titled group; the list adds its sessions.
        /// </summary>
        public SessionGroup(string headerText, string key)
        {
            HeaderText = headerText;
            Key = key;
        }

        public void Add(SessionDetails session)
        {
            Add(new SessionInfo(session));
        }

        public void AddRange(IEnumerable<SessionDetails> sessions)
        {
            foreach (var session in sessions)
            {
                Add(session);
            }
        }

        public SessionGroup(IEnumerable<SessionInfo> collection, SessionListViewModel meetingListViewModel)
            : base(collection)
        {
            _viewModel = meetingListViewModel;

            // Only the first item's fields are copied, so the collection must hold at least one
            // session. Later items stay in the list but are not reflected in these properties.
            var item = collection.ToList().FirstOrDefault();

            Id = item.Id;
            MoveId = item.MoveId;
            MeetingDateTime = item.MeetingDateTime;
            PrefPh = item.PrefPh;
            PhoneNum = item.PhoneNum;
            Notes = item.Notes;
            Status = item.Status;
            PrefCommChannel = item.PrefCommChannel;
            MeetingDateTimeString = item.MeetingDateTimeString;
            InventoryID = item.InventoryID;
            PersonId = item.PersonId;
            AreaCode = item.AreaCode;
            CancelledBy = item.CancelledBy;

            // The color follows the copied Status, not any later change to it.
            Color = GetColor(item.Status);
        }

        private string GetColor(string status)
        {
            // Matching is exact and case-sensitive. New and Confirmed share one color, and any
            // other status, null included, gets the default color.
            switch (status)
            {
                case "New":
                case "Confirmed":
                    return "#589A45";

                case "Cancelled":
                    return "#D2394B";

                case "Completed":
                    return "#00667D";

                case "Incomplete":
                    return "#732258";

                default:
                    return "#0088FF";
            }
        }
    }
}
