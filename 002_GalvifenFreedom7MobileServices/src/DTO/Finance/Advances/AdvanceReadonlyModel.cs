/*
 * Read-only advance with times, status, nullable requested and approved totals, categories,
 * comments and a CanSubmit flag.
 */
using System;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances
{
    public class AdvanceReadonlyModel
    {
        public int AdvanceId { get; set; }
        public DateTimeOffset? CreatedDate { get; set; }
        public DateTimeOffset? SubmittedDate { get; set; }
        public DateTimeOffset? ProcessDate { get; set; }
        /// <summary>
        /// An alias that reads and writes SubmittedDate, so JSON under either spelling fills one
        /// value. If both keys are present, the last one set wins, and serializing writes both keys
        /// with the same value.
        /// </summary>
        public DateTimeOffset? SubmitedDate { get => SubmittedDate; set => SubmittedDate = value; }
        public AdvanceStatus Status { get; set; }
        public decimal? TotalRequestedAmount { get; set; }
        public decimal? TotalApprovedAmount { get; set; }
        public List<AdvanceCategoryReadonlyModel> Categories { get; set; }
        public List<FinanceCommentsModel> Comments { get; set; }
        public bool CanSubmit { get; set; }
    }
}
