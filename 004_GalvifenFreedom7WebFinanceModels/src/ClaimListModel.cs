/*
 * Summary of one claim for lists: its status, dates, amount, optional allowances amount, category,
 * payee and expenses.
 */
using System;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class ClaimListModel
    {
        public int ClaimId { get; set; }
        public string Name { get; set; }
        public ClaimStatus Status { get; set; }
        public DateTimeOffset CreatedDate { get; set; }
        public DateTimeOffset? SubmittedDate { get; set; }
        public decimal Amount { get; set; }
        public int ExpenseCategoryId { get; set; }
        public decimal? AllowancesAmount { get; set; }
        public string ExpenseCategoryName { get; set; }
        public List<ClaimExpenseModel> Expenses { get; set; }
        /// <summary>
        /// EligibleAmount is a string, not a decimal, so whoever sets it decides the formatting.
        /// </summary>
        public string EligibleAmount { get; set; }
        public string Payee { get; set; }
    }
}
