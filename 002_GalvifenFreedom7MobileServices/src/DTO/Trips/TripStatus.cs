/*
 * States of a trip, numbered 0 to 20 with no gaps. Draft is the default zero, and the waiting
 * states sit together from 16 to 20.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Trips
{
    public enum TripStatus
    {
        Draft = 0,
        Submitted = 1,
        SubmittedToHRG = 2,
        Booked = 3,
        Returned = 4,
        Processing = 5,
        Cancelled = 6,
        CancelRequestSent = 7,
        NonInvoiced = 8,
        Called = 9,
        InProgress = 10,
        Accepted = 11,
        Assigned = 12,
        Completed = 13,
        Arrived = 14,
        Tontative = 15,
        WaitingForApprovalCashAdvance = 16,
        WaitingForApprovalTripIncomplete = 17,
        WaitingForApprovalExpenseReport = 18,
        WaitingForFreedomCashAdvance = 19,
        WaitingForFreedom = 20
    }
}
