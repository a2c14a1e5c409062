namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    /// <summary>
    /// A home purchase expense with a second location next to the expense location.
    /// </summary>
    public class HomePurchaseExpenseModel : HPExpenseDetailsModel
    {
        public ValidLocation ValidReturnLocation { get; } = new ValidLocation();
    }
}
