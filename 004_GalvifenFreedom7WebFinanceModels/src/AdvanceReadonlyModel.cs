/*
 * Display model for one advance with totals of requested and approved amounts, per-category rows,
 * comments, documents and a CanSubmit flag.
 */
using System;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class AdvanceReadonlyModel
    {
        public int AdvanceId { get; set; }
        public DateTimeOffset? CreatedDate { get; set; }
        public DateTimeOffset? SubmittedDate { get; set; }
        public DateTimeOffset? ProcessDate { get; set; }
        public AdvanceStatus Status { get; set; }
        /// <summary>
        /// The totals are carried as given, because nothing in this class sums them from
        /// Categories; null means no total was set.
        /// </summary>
        public decimal? TotalRequestedAmount { get; set; }
        public decimal? TotalApprovedAmount { get; set; }

        public bool CanSubmit { get; set; }

        public List<AdvanceCategoryReadonlyModel> Categories { get; set; }
        public List<FinanceCommentsModel> Comments { get; set; }
        public List<AdvanceDocumentModel> Documents { get; set; }
    }
}
