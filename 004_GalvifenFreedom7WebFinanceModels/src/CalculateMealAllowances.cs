/*
 * Request shape for meal allowances: the category, a required start and end date, and dated
 * ClaimMealAllowancesModel rows.
 */
using System;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class CalculateMealAllowances
    {
        public int ExpenseCategoryId { get; set; }
        public DateTimeOffset StartDate { get; set; }
        public DateTimeOffset EndDate { get; set; }
        public List<ClaimMealAllowancesModel> MealAllowances { get; set; }
    }
}
