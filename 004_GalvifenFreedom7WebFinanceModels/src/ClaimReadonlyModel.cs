/*
 * Display model for a claim with a reviewed date, the category name, read-only expense rows,
 * comments, dynamic field values and their field definitions.
 */
using System;
using System.Collections.Generic;
namespace Galvifen.Freedom7.Web.FinanceModels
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

        public List<ClaimExpenseReadonlyModel> Expenses { get; set; }
        public List<FinanceCommentsModel> Comments { get; set; }

        public bool IsMileageClaimed { get; set; }

        public List<DynamicFieldValue> DynamicFields { get; set; } 
        /// <summary>
        /// Holds definitions with title, type and validations; each value and each definition
        /// carries a FieldId.
        /// </summary>
        public List<DynamicFieldInfo> DynamicFieldsInfo { get; set; }
    }
}
