/*
 * A trip as returned with its child trips, having the same fields that ChildTripModel copies.
 */
using System;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Trips
{
    public class ParentTripModel
    {
        public string TripId { get; set; }

        public int TripTypeId { get; set; }

        public string TripTypeName { get; set; }

        public DateTimeOffset? DepartureDate { get; set; }

        public DateTimeOffset? ReturnDate { get; set; }

        public DateTimeOffset? MemberRequestDate { get; set; }

        public DateTimeOffset? SubmitDate { get; set; }

        public TripStatus TripStatus { get; set; }

        public string ParentTripID { get; set; }

        public CurrentStatus currentStatus { get; set; }

        public int sequenceNo { get; set; }

        /// <summary>
        /// CanTripEdit is carried into each ChildTripModel built from this trip.
        /// </summary>
        public bool CanTripEdit { get; set; }

        /// <summary>
        /// The ChildTripModel constructor does not copy this list.
        /// </summary>
        public List<ChildTripModel> ChildTrips { get; set; }
    }
}
