namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    /// <summary>
    /// A rental car of the spousal employment trip.
    /// </summary>
    public class SetRentalCarExpenseDetailsModel : DateRangeExpenseDetailsModel
    {
    }
}
