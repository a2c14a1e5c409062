/*
 * Has the same shape as CalculateMealAllowances, but its rows are ClaimMealAllowancesModel_web,
 * which add a country, a city and an Int flag for each meal.
 */
using System;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class CalculateMealAllowances_web
    {
        public int ExpenseCategoryId { get; set; }
        public DateTimeOffset StartDate { get; set; }
        public DateTimeOffset EndDate { get; set; }
        public List<ClaimMealAllowancesModel_web> MealAllowances { get; set; }
    }
}
