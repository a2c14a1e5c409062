/*
 * A full trip request: route, dates, travel mode, airports, time preferences, car rental, notes,
 * dynamic fields, travellers and newly chosen dependants.
 */
using System;
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Trips
{
    public class TripModel
    {
        /// <summary>
        /// Both time preferences start as Morning, so a new trip has a value before the member
        /// chooses.
        /// </summary>
        public TripModel()
        {
            PreferredDepartureTime = PreferredTimeForTravel.Morning;
            PreferredReturnTime = PreferredTimeForTravel.Morning;
        }

        public string TripId { get; set; }

        public TripStatus TripStatus { get; set; }

        public CurrentStatus currentStatus { get; set; }

        public int TripTypeId { get; set; }

        public string DepartureCity { get; set; }

        public string DestinationCity { get; set; }

        public DateTimeOffset? DepartureDate { get; set; }

        public DateTimeOffset? ReturnDate { get; set; }

        public DateTimeOffset? MemberRequestDate { get; set; }

        public DateTimeOffset? SubmitDate { get; set; }

        public TripModeOfTravelType ModeOfTravel { get; set; }

        public string DesiredAirport { get; set; }

        public string DesiredAirportDestination { get; set; }

        /// <summary>
        /// Being nullable, the defaults can still be cleared to null after construction.
        /// </summary>
        public PreferredTimeForTravel? PreferredDepartureTime { get; set; }

        public PreferredTimeForTravel? PreferredReturnTime { get; set; }

        /// <summary>
        /// CarRentalRequiredAtDest is an optional integer rather than a flag.
        /// </summary>
        public int? CarRentalRequiredAtDest { get; set; }

        public string SpecialInstructions { get; set; }

        /// <summary>
        /// Extra fields are held as DynamicFieldValue items from the finance dynamic types.
        /// </summary>
        public List<DynamicFieldValue> DynamicFields { get; set; }

        /// <summary>
        /// Travellers of the trip; each entry needs a ticket unless told otherwise.
        /// </summary>
        public List<TripPersonModel> Persons { get; set; }

        /// <summary>
        /// Person ids of the dependants newly chosen to travel.
        /// </summary>
        public List<int> NewDependants { get; set; }

        public bool CanEdit { get; set; }
    }
}
