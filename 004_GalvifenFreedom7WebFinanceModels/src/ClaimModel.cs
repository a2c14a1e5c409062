/*
 * Editable claim: its header fields, dated meal allowance rows, commercial and PMV travel
 * allowances, expenses, a comment, the comment history and dynamic field values.
 */
using System;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class ClaimModel
    {
        public int ClaimId { get; set; }
        public string Name { get; set; }
        public ClaimStatus Status { get; set; }
        public DateTimeOffset CreatedDate { get; set; }
        public DateTimeOffset? SubmittedDate { get; set; }
        public int ExpenseCategoryId { get; set; }
        public List<ClaimMealAllowancesModel> MealAllowances { get; set; }

        public ClaimCommercialTravelAllowances CommercialTravelAllowances { get; set; }
        public ClaimPMVTravelAllowances PMVTravelAllowances { get; set; }
        public List<ClaimExpenseModel> Expenses { get; set; }
        /// <summary>
        /// Comment is a single string, while Comments is the list of FinanceCommentsModel entries,
        /// each with an author and a date.
        /// </summary>
        public string Comment { get; set; }

        public bool IsMileageClaimed { get; set; }
        public List<FinanceCommentsModel> Comments { get; set; }

        public List<DynamicFieldValue> DynamicFields { get; set; }
    }
}
