/*
 * States of an advance, stored as int from 0 to 7; Draft is the default zero.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances
{
    public enum AdvanceStatus : int
    {
        Draft = 0,
        Submitted = 1,
        Approved = 2,
        Rejected = 3,
        Pending = 4,
        Completed = 5,
        Unknown = 6,
        NotAcknowledged = 7
    }
}
