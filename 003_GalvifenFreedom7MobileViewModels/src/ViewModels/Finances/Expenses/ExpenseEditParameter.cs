/*
 * Carries an optional expense id and a required receipt id.
 */
namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses
{
    public class ExpenseEditParameter
    {
        public int? ExpenseId { get; set; }

        public int ReceiptId { get; set; }
    }
}
