/*
 * Settings for a claim category: whether allowances show, fixed expenses with their list, the
 * dynamic field ids for meal allowance start and end dates and for mode of travel, and a
 * validation result.
 */
using System.Collections.Generic;

namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class ClaimCategorySettings
    {
        //Allowances
        public bool ShowAllowances { get; set; }

        //FixedExpenses
        public bool IsFixedExpenses { get; set; }

        public List<ClaimExpenseModel> FixedExpenses { get; set; }

        //Meal allowance
        public int? MealAllowancesStartDateDynamicFieldId { get; set; }
        public int? MealAllowancesEndDateDynamicFieldId { get; set; }

        //Commercial travel allowance
        public int? ModeOfTravelDynamicFieldId { get; set; }

        public bool IsValid { get; set; }
        public string ValidationMessage { get; set; } = null;
    }
}
