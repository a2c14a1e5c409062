namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    /// <summary>
    /// A stay in a recreational vehicle, from a start to an end date.
    /// </summary>
    public class RecVehicleExpenseModel : DateRangeExpenseDetailsModel
    {
    }
}
