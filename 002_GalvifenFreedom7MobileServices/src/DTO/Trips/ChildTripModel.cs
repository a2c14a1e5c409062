/*
 * Trip shown under a parent trip, built by copying a ParentTripModel field by field, with methods
 * that turn its status values into localized text.
 */
using System;
using MvvmCross.Localization;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Trips
{
    public class ChildTripModel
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

        public bool CanTripEdit { get; set; }

        /// <summary>
        /// An empty constructor, so the type can be created without a parent trip.
        /// </summary>
        public ChildTripModel()
        {

        }

        /// <summary>
        /// Copies every field but the child list; a null model throws a NullReferenceException on
        /// the first read.
        /// </summary>
        public ChildTripModel(ParentTripModel model)
        {
            CanTripEdit = model.CanTripEdit;
            currentStatus = model.currentStatus;
            DepartureDate = model.DepartureDate;
            MemberRequestDate = model.MemberRequestDate;
            ParentTripID = model.ParentTripID;
            ReturnDate = model.ReturnDate;
            sequenceNo = model.sequenceNo;
            SubmitDate = model.SubmitDate;
            TripId = model.TripId;
            TripStatus = model.TripStatus;
            TripTypeId = model.TripTypeId;
            TripTypeName = model.TripTypeName;
        }

        /// <summary>
        /// Returns localized text for the given status, not for this trip's TripStatus, since it
        /// reads only its arguments.
        /// </summary>
        public string GetTripStatusString(TripStatus tripStatus, IMvxLanguageBinder TextSource)
        {
            switch (tripStatus)
            {
                // Each status maps to a text key looked up in TextSource; Processing, Cancelled
                // and CancelRequestSent use keys with underscores.
                case TripStatus.Draft:
                    return TextSource.GetText("TRIP_DRAFTSTATUS");
                case TripStatus.Submitted:
                    return TextSource.GetText("TRIP_SUBMITTEDSTATUS");
                case TripStatus.SubmittedToHRG:
                    return TextSource.GetText("TRIP_SUBMITTEDHRGSTATUS");
                case TripStatus.Booked:
                    return TextSource.GetText("TRIP_BOOKEDSTATUS");
                case TripStatus.Returned:
                    return TextSource.GetText("TRIP_RETURNEDSTATUS");
                case TripStatus.Processing:
                    return TextSource.GetText("TRIP_PROCESSING_STATUS");
                case TripStatus.Cancelled:
                    return TextSource.GetText("TRIP_CANCELLED_STATUS");
                case TripStatus.CancelRequestSent:
                    return TextSource.GetText("TRIP_CANCEL_REQUEST_SENT_STATUS");
            }

            // Any status value without a case, such as an undefined number, falls back to the
            // draft text.
            return TextSource.GetText("TRIP_DRAFTSTATUS");
        }

        /// <summary>
        /// Like the status method, it reads only the argument passed in, not the currentStatus
        /// property.
        /// </summary>
        public string GetCurrentStatusString(CurrentStatus currentStatus, IMvxLanguageBinder TextSource)
        {
            switch (currentStatus)
            {
                case CurrentStatus.Original:
                    return TextSource.GetText("TRIP_CURRENT_STATUS_ORIGINAL");
                case CurrentStatus.Active:
                    return TextSource.GetText("TRIP_CURRENT_STATUS_ACTIVE");
                case CurrentStatus.Edited:
                    return TextSource.GetText("TRIP_CURRENT_STATUS_EDITED");
                case CurrentStatus.Latest:
                    return TextSource.GetText("TRIP_CURRENT_STATUS_LATEST");
            }

            // Values without a case fall back to the "latest" text.
            return TextSource.GetText("TRIP_CURRENT_STATUS_LATEST");
        }
    }
}
