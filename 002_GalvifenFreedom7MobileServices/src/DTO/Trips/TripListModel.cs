/*
 * Summary of a trip for lists: id, type, dates and status.
 */
using System;
using MvvmCross.Localization;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Trips
{
    public class TripListModel
    {
        public string TripId { get; set; }

        public int TripTypeId { get; set; }

        public string TripTypeName { get; set; }

        /// <summary>
        /// The dates are nullable, so a trip without set dates still appears in the list.
        /// </summary>
        public DateTimeOffset? DepartureDate { get; set; }

        public DateTimeOffset? ReturnDate { get; set; }

        public DateTimeOffset? MemberRequestDate { get; set; }
        
        public TripStatus TripStatus { get; set; }    
    }
}
