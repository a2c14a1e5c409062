/*
 * Editable expense: a name, transaction and payment dates, a receipt id or a lost-receipt flag,
 * category and sub type, amount, merchant, an optional claim id, dynamic field values and two
 * optional taxes with their amounts. ExpenseFieldValue has the same members as DynamicFieldValue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class ExpenseModel
    {
        public int ExpenseId { get; set; }

        [Required(ErrorMessage = "Name is required")]
        public string Name { get; set; }

        public DateTimeOffset? TransactionDate { get; set; }

        public bool ReceiptIsLost { get; set; }

        public int? ReceiptId { get; set; }

        /// <summary>
        /// Required never fails on a non-nullable int, because an unset value is 0 and not null;
        /// the same holds for ExpenseSubTypeId and the decimal Amount.
        /// </summary>
        [Required(ErrorMessage = "Expense Category is required")]
        public int ExpenseCategoryId { get; set; }

        [Required(ErrorMessage = "Expense SubTypeId is required")]
        public int ExpenseSubTypeId { get; set; }

        public string ExpenseCategoryName { get; set; }

        public string ExpenseSubTypeName { get; set; }

        [Required(ErrorMessage = "Amount is required")]
        public decimal Amount { get; set; }

        public ExpenseStatus Status { get; set; }

        [Required(ErrorMessage = "MerchantName is required")]
        public string MerchantName { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Nullable, so an expense can exist without a claim id.
        /// </summary>
        public int? ClaimId { get; set; }
        public bool IsValid { get; set; }
        public List<ExpenseFieldValue> DynamicFields { get; set; }

        public Tax1Type? Tax1 { get; set; }
        public decimal? Tax1Amount { get; set; }
        public Tax2Type? Tax2 { get; set; }
        public decimal? Tax2Amount { get; set; }

        public DateTimeOffset? PaymentDate { get; set; }

        public string ServiceProvider { get; set; }
    }

    public class ExpenseFieldValue
    {
        public int FieldValueId { get; set; }
        public int FieldId { get; set; }
        public string FieldValue { get; set; }
    }
}
