/*
 * An expense type with its name and category, where both ids are strings, unlike the int category
 * ids in the other models.
 */
namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class ExpenseType
    {
        public string ExpenseTypeId { get; set; }

        public string Name { get; set; }

        public string ExpenseCategoryId { get; set; }
    }
}
