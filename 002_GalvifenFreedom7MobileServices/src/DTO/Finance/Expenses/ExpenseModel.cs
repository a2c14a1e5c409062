namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses
{
    using System;
    using System.Collections.Generic;
    using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;

    /// <summary>
    /// Expense Model
    /// </summary>
    public class ExpenseModel
    {
        /// <summary>
        /// Gets or sets ExpenseId
        /// </summary>
        public int ExpenseId { get; set; }

        /// <summary>
        /// Gets or sets Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets TransactionDate
        /// </summary>
        public DateTimeOffset? TransactionDate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether ReceiptIsLost
        /// </summary>
        public bool ReceiptIsLost { get; set; }

        /// <summary>
        /// Gets or sets ReceiptId
        /// </summary>
        public int? ReceiptId { get; set; }

        /// <summary>
        /// Gets or sets expense category id
        /// </summary>
        public int ExpenseCategoryId { get; set; }

        /// <summary>
        /// Gets or sets expense sub type id
        /// </summary>
        public int ExpenseSubTypeId { get; set; }

        /// <summary>
        /// Gets or sets expense category name
        /// </summary>
        public string ExpenseCategoryName { get; set; }

        /// <summary>
        /// Gets or sets expense sub type name
        /// </summary>
        public string ExpenseSubTypeName { get; set; }

        /// <summary>
        /// Gets or sets amount
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// Gets or sets tax1
        /// </summary>
        public Tax1Type? Tax1 { get; set; }

        /// <summary>
        /// Gets or sets tax1 amount
        /// </summary>
        public decimal? Tax1Amount { get; set; }

        /// <summary>
        /// Gets or sets tax2
        /// </summary>
        public Tax2Type? Tax2 { get; set; }

        /// <summary>
        /// Gets or sets tax2 amount
        /// </summary>
        public decimal? Tax2Amount { get; set; }

        /// <summary>
        /// Gets or sets status
        /// </summary>
        public ExpenseStatus Status { get; set; }

        /// <summary>
        /// Gets or sets MerchantName
        /// </summary>
        public string MerchantName { get; set; }

        /// <summary>
        /// Gets or sets Description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets ClaimId
        /// </summary>
        public int? ClaimId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether receipt is valid
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// Gets or sets dynamic fields
        /// </summary>
        public List<DynamicFieldValue> DynamicFields { get; set; }
    }

    /// <summary>
    /// Filter parameters
    /// </summary>
    public class ExpensesFilterParameters
    {
        /// <summary>
        /// Gets or sets from date
        /// </summary>
        public DateTimeOffset? FromDate { get; set; }

        /// <summary>
        /// Gets or sets to date
        /// </summary>
        public DateTimeOffset? ToDate { get; set; }

        /// <summary>
        /// Gets or sets category id
        /// </summary>
        public int? CategoryId { get; set; }

        /// <summary>
        /// Gets or sets status
        /// </summary>
        public ExpenseStatus? Status { get; set; }

        /// <summary>
        /// Gets or sets sort by id
        /// </summary>
        public int? SortById { get; set; }
    }
}
