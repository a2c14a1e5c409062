/*
 * States of an expense, numbered 1 to 10, so the default zero matches no named state.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses
{
    public enum ExpenseStatus
    {
        Draft = 1,
        Assigned = 2,
        Submitted = 3,
        Unknown = 4,
        Pending = 5,
        Approved = 6,
        Refused = 7,
        Claimed = 8,
        Validated = 9,
        Editing = 10
    }
}
