namespace Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts
{
    /// <summary>
    /// A receipt goes from available to assigned to an expense, then submitted; the office then
    /// accepts it.
    /// </summary>
    public enum ReceiptStatus
    {
        Available = 0,
        Assigned = 1,
        Submitted = 2,
        Accepted = 3
    }
}
