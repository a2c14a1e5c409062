/*
 * States of a claim, numbered 0 to 14 with no gaps. An unset value reads as Draft, since Draft is
 * zero.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims
{
    public enum ClaimStatus
    {
        Draft = 0,
        Submitted = 1,
        Rejected = 2,
        PartiallyApproved = 3,
        Approved = 4,
        Returned = 5,
        Reviewed = 6,
        Reconciled = 7,
        Saved = 8,
        Pending = 9,
        Ok = 10,
        Missing = 11,
        Synchronized = 12,
        Paid = 13,
        Unsuccessful = 14,
    }
}
