/*
 * One expense subtype line in an editable advance: funding envelope, estimate, prior advances,
 * remaining estimate, requested and approved amounts with comments, attached documents, and a
 * validity flag with its message.
 */
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances
{
    public class AdvanceExpenseModel
    {
        public int ExpenseSubTypeId { get; set; }
        public string ExpenseSubTypeName { get; set; }
        public FundingEnvelopeType FundingEnvelope { get; set; }
        /// <summary>
        /// These amounts are nullable decimals, so a missing value stays null instead of reading as
        /// 0.
        /// </summary>
        public decimal? Estimate { get; set; }
        public decimal? Advances { get; set; }
        public decimal? RemainingEstimate { get; set; }
        public decimal? RequestedAmount { get; set; }
        public string RequestedComments { get; set; }
        public decimal? ApprovedAmount { get; set; }
        public string ApprovedComments { get; set; }
        public List<AdvanceDocumentModel> Documents { get; set; }
        public bool IsValid { get; set; }
        public string ValidationMessage { get; set; }
    }
}
