/*
 * An expense category id and name, with a flag that marks trip expense categories.
 */
namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class ExpenseCategoryModel
    {
        public int ExpenseCategoryId { get; set; }
        public string Name { get; set; }

        public bool IsTripExpenseCategory { get; set; }
    }
}
