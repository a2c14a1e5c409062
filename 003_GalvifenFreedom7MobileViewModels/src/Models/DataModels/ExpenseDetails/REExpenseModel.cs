using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalExpenses;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    /// <summary>
    /// A rental expense card: dates, amount and the rental's address.
    /// </summary>
    public class REExpenseModel : ExpenseDetailsModel
    {
        public override BaseExpenseModel ExpenseModel { get; set; } = new REBaseExpenseModel();

        public REBaseExpenseModel ReBaseExpenseModel
        {
            get => ExpenseModel as REBaseExpenseModel;
            set => ExpenseModel = value;
        }
    }
}
