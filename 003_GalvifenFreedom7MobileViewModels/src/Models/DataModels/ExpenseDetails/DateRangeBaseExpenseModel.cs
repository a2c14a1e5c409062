namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    /// <summary>
    /// An expense that asks for a start and an end date.
    /// </summary>
    public class DateRangeBaseExpenseModel : BaseExpenseModel
    {
        public DateRangeBaseExpenseModel()
        {
            ShowDateAndDateRangeField = true;
        }
    }
}
