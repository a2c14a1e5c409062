namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses
{
    /// <summary>
    /// Expense category model
    /// </summary>
    public class ExpenseCategoryModel
    {
        /// <summary>
        /// Gets or sets expense category id
        /// </summary>
        public int ExpenseCategoryId { get; set; }

        /// <summary>
        /// Gets or sets name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether trip expense category
        /// </summary>
        public bool IsTripExpenseCategory { get; set; }
    }
}
