/*
 * One payment list row: approval and submitted dates, transaction type, claim name and category,
 * and nullable submitted, total, paid and outstanding amounts, none of which this class computes
 * from the others.
 */
using System;
namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class PaymentsListModel
    {
        public DateTime ApprovalDate { get; set; }
        public string TransactiontType { get; set; }
        public string ExpenseClaimName { get; set; }
        public string ClaimCategory { get; set; }
        public DateTime SubmittedDate { get; set; }
        public decimal? SubmittedAmount { get; set; }
        public decimal? TotalAmount { get; set; }
        public decimal? Paid { get; set; }
        public decimal? OutstandingAmount { get; set; }
    }
}
