namespace Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts
{
    /// <summary>
    /// A receipt goes from available to assigned to an expense, then submitted.
    /// </summary>
    public enum ReceiptStatus
    {
        Available = 0,
        Assigned = 1,
        Submitted = 2
    }
}
