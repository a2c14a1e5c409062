/*
 * Summary row for an advance: id, nullable created, submitted and processed times, amounts, status
 * and expense category.
 */
using System;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances
{
    public class AdvanceListModel
    {
        public int AdvanceId { get; set; }
        public DateTimeOffset? CreatedDate { get; set; }
        public DateTimeOffset? SubmitedDate { get; set; }
        public DateTimeOffset? ProcessDate { get; set; }
        /// <summary>
        /// A plain decimal that defaults to 0 when absent, unlike the nullable ApprovedAmount.
        /// </summary>
        public decimal RequestedAmount { get; set; }
        public decimal? ApprovedAmount { get; set; }
        public AdvanceStatus Status { get; set; }

        public int ExpenseCategoryId { get; set; }

        public string ExpenseCategoryName { get; set; }
    }
}
