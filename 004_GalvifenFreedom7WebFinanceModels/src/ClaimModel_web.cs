/*
 * Same claim shape as ClaimModel, except that MealAllowances holds ClaimMealAllowancesModel_web
 * rows, which also carry each meal's country, city and Int flag.
 */
using System;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class ClaimModel_web
    {
        public int ClaimId { get; set; }
        public string Name { get; set; }
        public ClaimStatus Status { get; set; }
        public DateTimeOffset CreatedDate { get; set; }
        public DateTimeOffset? SubmittedDate { get; set; }
        public int ExpenseCategoryId { get; set; }
        /// <summary>
        /// This is the only member whose type differs from ClaimModel, so mapping between the two
        /// converts just this list.
        /// </summary>
        public List<ClaimMealAllowancesModel_web> MealAllowances { get; set; }

        public ClaimCommercialTravelAllowances CommercialTravelAllowances { get; set; }
        public ClaimPMVTravelAllowances PMVTravelAllowances { get; set; }
        public List<ClaimExpenseModel> Expenses { get; set; }
        public string Comment { get; set; }

        public bool IsMileageClaimed { get; set; }
        public List<FinanceCommentsModel> Comments { get; set; }
        
        public List<DynamicFieldValue> DynamicFields { get; set; }
    }
}
