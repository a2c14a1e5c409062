/*
 * Specializes an expense details model for community dependent care by starting ExpenseModel as a
 * CommDepCareBaseExpenseModel and exposing it through a typed property.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommDepCare;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    public class CommDepCareExpenseModel : ExpenseDetailsModel
    {
        public CommDepCareBaseExpenseModel CommDepCareBaseExpenseModel
        {
            // Returns null if ExpenseModel now holds a BaseExpenseModel of another type.
            get => ExpenseModel as CommDepCareBaseExpenseModel;
            set => ExpenseModel = value;
        }
        public override BaseExpenseModel ExpenseModel { get; set; } = new CommDepCareBaseExpenseModel(); }
}
