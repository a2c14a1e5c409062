/*
 * Navigation parameter for the category picker, giving the expense id and the category to
 * preselect.
 */
namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses
{
    public class ExpenseSelectedParameter
    {
        public int? ExpenseId { get; set; }
        public int? SelectedCategoryId { get; set; }
        public int? SelectedSybTypeId { get; set; }
    }
}
