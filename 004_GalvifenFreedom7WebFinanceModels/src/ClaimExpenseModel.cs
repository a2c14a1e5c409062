/*
 * One expense inside a claim: its id and name, sub type id and name, merchant, amount, status,
 * submit date and a validity flag.
 */
using System;
namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class ClaimExpenseModel
    {
        public int ExpenseId { get; set; }
        public string Name { get; set; }
        public int ExpenseSubTypeId { get; set; }
        public string MerchantName { get; set; }
        public decimal Amount { get; set; }
        public bool IsValid { get; set; }

        public string ExpenseSubTypeName { get; set; }
        public ExpenseStatus ExpenseStatus { get; set; }
        /// <summary>
        /// A null SubmitDate means no submit date is recorded.
        /// </summary>
        public DateTime? SubmitDate { get; set; }
    }
}
