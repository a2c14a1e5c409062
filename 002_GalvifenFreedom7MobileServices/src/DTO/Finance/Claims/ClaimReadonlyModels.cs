/*
 * A read-only view of a claim with the authored comments on it. It adds review data (reviewed
 * date, processor and category name) and dynamic field descriptions to the claim's values.
 */
using System;
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims
{
    public class ClaimReadonlyModel 
    {
        public int ClaimId { get; set; }
        public string Name { get; set; }
        public ClaimStatus Status { get; set; }
        public DateTimeOffset CreatedDate { get; set; }
        public DateTimeOffset? SubmittedDate { get; set; }
        public DateTimeOffset? ReviewedDate { get; set; }
        public int ExpenseCategoryId { get; set; }
        public string ExpenseCategoryName { get; set; }
        public string ProcessedBy { get; set; }
        /// <summary>
        /// AllowancesAmount is non-nullable here while EligibleAmount is nullable; ClaimListModel
        /// makes both nullable.
        /// </summary>
        public decimal AllowancesAmount { get; set; }

        public decimal? EligibleAmount { get; set; }
        public decimal Amount { get; set; }
        public List<ClaimExpenseReadonlyModel> Expenses { get; set; }

        public List<FinanceCommentsModel> Comments { get; set; }
        public List<DynamicFieldValue> DynamicFields { get; set; }
        /// <summary>
        /// Field descriptions travel beside the values held in DynamicFields.
        /// </summary>
        public List<DynamicFieldInfo> DynamicFieldsInfo { get; set; }
    }

    public class FinanceCommentsModel
    {
        public string Author { get; set; }
        public DateTimeOffset CreatedDate { get; set; }
        public string Comments { get; set; }
    }
}
