/*
 * Display row for an expense in a claim that compares the requested amount with the eligible
 * amount under a funding envelope, with a comment and a status.
 */
using System;
namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class ClaimExpenseReadonlyModel
    {
        /// <summary>
        /// Nullable here, unlike in ClaimExpenseModel, so a row can exist without an expense id.
        /// </summary>
        public int? ExpenseId { get; set; }
        public string Name { get; set; }
        public string ExpenseSubTypeName { get; set; }

        public FundingEnvelopeType FundingEnvelope { get; set; }

        public decimal RequestedAmount { get; set; }

        public decimal EligibleAmount { get; set; }

        public string Comment { get; set; }

        public ExpenseStatus ExpenseStatus { get; set; } 
        public DateTime? SubmitDate { get; set; }
    }
}
