/*
 * Pairs an expense category and an ExpenseType with an envelope name and nullable estimate and
 * amount figures.
 */
using System;
namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class BudgetInfoItem
    {
        public ExpenseCategoryModel Category { get; set; }
        public ExpenseType Type { get; set; }
        public string Envelope { get; set; }
        public decimal? Estimate { get; set; }
        public decimal? Amount { get; set; }
    }
}
