/*
 * Receipt upload results and claim expense rows. A receipt response lists its pages, each with
 * file name, size and content type. The editable ClaimExpenseModel and the read-only
 * ClaimExpenseReadonlyModel both keep the amount entered, the requested amount and the eligible
 * amount side by side; the read-only one adds an expense status and receipts.
 */
using System;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims
{
    public class ReceiptResponseModel
    {
        public int ReceiptId { get; set; }
        public int ExpenseId { get; set; }
        public int Status { get; set; }
        public DateTime UploadDate { get; set; }
        /// <summary>
        /// Pages starts as an empty list, so it is non-null on a new instance.
        /// </summary>
        public List<ReceiptPageResponseModel> Pages { get; set; } = new List<ReceiptPageResponseModel>();
    }

    public class ReceiptPageResponseModel
    {
        public int ReceiptPageId { get; set; }
        public string Filename { get; set; }
        public decimal Size { get; set; }
        public string ContentType { get; set; }
    }

    public class ClaimExpenseModel
    {
        /// <summary>
        /// Nullable, so an expense can be held before it has an id.
        /// </summary>
        public int? ExpenseId { get; set; }
        public string Name { get; set; }
        public int ExpenseSubTypeId { get; set; }
        public string MerchantName { get; set; }
        public decimal Amount { get; set; }

        public bool IsValid { get; set; }
        public string ExpenseSubTypeName { get; set; }
        public FundingEnvelopeType FundingEnvelope { get; set; }
        public decimal RequestedAmount { get; set; }
        public decimal EligibleAmount { get; set; }
        public string Comment { get; set; }
        public DateTimeOffset? TransactionDate { get; set; }
    }

    public class ClaimExpenseReadonlyModel
    {
        public int? ExpenseId { get; set; }
        public string Name { get; set; }
        public DateTimeOffset? ExpenseDate { get; set; }
        public string ExpenseSubTypeName { get; set; }

        public FundingEnvelopeType FundingEnvelope { get; set; }
        public decimal Amount { get; set; }

        public decimal RequestedAmount { get; set; }
        public decimal EligibleAmount { get; set; }
        public string Comment { get; set; }
        public int ExpenseStatus { get; set; }

        /// <summary>
        /// No initializer, so Receipts is null until assigned.
        /// </summary>
        public List<ClaimExpenseReceipt> Receipts { get; set; }
    }
}
