/*
 * Specializes an expense details model for change fees by starting ExpenseModel as a
 * ChangeFeeBaseExpenseModel and exposing it through a typed property.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ChangeFee;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    public class ChangeFeeExpenseModel : ExpenseDetailsModel
    {
        public ChangeFeeBaseExpenseModel ChangeFeeBaseExpenseModel
        {
            // Returns null if ExpenseModel has been replaced with a BaseExpenseModel of another
            // type.
            get => ExpenseModel as ChangeFeeBaseExpenseModel;
            set => ExpenseModel = value;
        }
        public override BaseExpenseModel ExpenseModel { get; set; } = new ChangeFeeBaseExpenseModel();

    }
}
