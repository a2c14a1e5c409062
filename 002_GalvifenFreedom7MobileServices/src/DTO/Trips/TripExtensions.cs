/*
 * Extension methods that turn trip status and current status values into localized text through a
 * language binder.
 */
using MvvmCross.Localization;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Trips
{
    public static class TripExtensions
    {
        /// <summary>
        /// Called as status.TripStatusString(TextSource); each case looks up one text key through
        /// GetText.
        /// </summary>
        public static string TripStatusString(this TripStatus tripStatus, IMvxLanguageBinder TextSource)
        {
            switch (tripStatus)
            {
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

            // Undefined status values, for example a cast integer with no member, fall back to the
            // draft text.
            return TextSource.GetText("TRIP_DRAFTSTATUS");
        }

        /// <summary>
        /// Maps Original, Active, Edited and Latest to their text keys.
        /// </summary>
        public static string CurrentStatusString(this CurrentStatus currentStatus, IMvxLanguageBinder TextSource)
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
