/*
 * Claim search criteria and the list row they produce. ClaimFilterParameters makes every criterion
 * nullable, so any subset can be sent. ClaimListModel carries a claim's summary and derives its
 * display values from EligibleAmount and Status.
 */
using System;
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims
{
    public class ClaimFilterParameters
    {
        public DateTimeOffset? FromCreatedDate { get; set; }
        public DateTimeOffset? ToCreatedDate { get; set; }
        public DateTimeOffset? FromSubmittedDate { get; set; }
        public DateTimeOffset? ToSubmittedDate { get; set; }
        public int? CategoryId { get; set; }
        public ClaimStatus? Status { get; set; }
        public int? SortById { get; set; }
    }

    public class ClaimListModel
    {
        public int ClaimId { get; set; }
        public string Name { get; set; }
        public ClaimStatus Status { get; set; }
        public string StatusString { get; set; }
        public DateTimeOffset CreatedDate { get; set; }
        public DateTimeOffset? SubmittedDate { get; set; }
        public decimal Amount { get; set; }
        public decimal? AllowancesAmount { get; set; }
        public decimal? EligibleAmount { get; set; }
        /// <summary>
        /// A null amount gives the fixed text "$0.00"; otherwise C2 formats with the current
        /// culture's currency, so 12.5 becomes "$12.50" under en-US but takes another symbol in
        /// other cultures.
        /// </summary>
        public string EligibleAmountFormatted => EligibleAmount == null ? "$0.00" : EligibleAmount.Value.ToString("C2");
        /// <summary>
        /// Eligible amount is hidden while a claim is Draft or Submitted and shown in every other
        /// status.
        /// </summary>
        public bool ShowEligibleAmount => Status != ClaimStatus.Draft && Status != ClaimStatus.Submitted;
        /// <summary>
        /// True only for Submitted; unlike ShowEligibleAmount, it does not look at Draft.
        /// </summary>
        public bool IsSubmitted => Status == ClaimStatus.Submitted;
        public string Payee { get; set; }
        public int ExpenseCategoryId { get; set; }
        public string ExpenseCategoryName { get; set; }
        public List<ClaimExpenseModel> Expenses { get; set; }
    }
}
