namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    /// <summary>
    /// An expense card of the home purchase and home sale claims.
    /// </summary>
    public class HPExpenseDetailsModel : ExpenseDetailsModel
    {
    }
}
