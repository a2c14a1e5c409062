/*
 * Summarises one advance as a list row with its dates, requested and approved amounts, status and
 * expense category.
 */
using System;
namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class AdvanceListModel
    {
        public int AdvanceId { get; set; }
        public DateTimeOffset? CreatedDate { get; set; }
        public DateTimeOffset? SubmitedDate { get; set; }
        public DateTimeOffset? ProcessDate { get; set; }
        /// <summary>
        /// RequestedAmount is not nullable, so a missing value reads as 0, while ApprovedAmount
        /// stays null until it is set.
        /// </summary>
        public decimal RequestedAmount { get; set; }
        public decimal? ApprovedAmount { get; set; }
        public AdvanceStatus Status { get; set; }

        public int ExpenseCategoryId { get; set; }
        public string ExpenseCategoryName { get; set; }
    }
}
