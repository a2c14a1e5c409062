namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses
{
    /// <summary>
    /// Expense Sub Type Model
    /// </summary>
    public class ExpenseSubTypeModel
    {
        /// <summary>
        /// Gets or sets expense sub type id
        /// </summary>
        public int ExpenseSubTypeId { get; set; }

        /// <summary>
        /// Gets or sets name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is receipt required
        /// </summary>
        public bool IsReceiptRequired { get; set; }

        /// <summary>
        /// Gets or sets expense category id
        /// </summary>
        public int ExpenseCategoryId { get; set; }
    }
}
