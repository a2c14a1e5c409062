/*
 * Budget lines grouped under one expense category; Items is an IEnumerable, so it offers no count
 * or indexing.
 */
using System.Collections.Generic;

namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class MyBudgetModel
    {
        public string ExpenseCategoryId { get; set; }
        public string ExpenseCategoryName { get; set; }
        public IEnumerable<MyBudgetItemModel> Items { get; set; }
    }
}
