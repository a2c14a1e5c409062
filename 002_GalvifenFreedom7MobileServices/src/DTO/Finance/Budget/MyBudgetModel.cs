/*
 * The budget for one expense category, grouping its subtype rows; Items is an IEnumerable, so it
 * may be a deferred sequence.
 */
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Budget
{
    public class MyBudgetModel
    {
        public string ExpenseCategoryId { get; set; }
        public string ExpenseCategoryName { get; set; }
        public IEnumerable<MyBudgetItemModel> Items { get; set; }
    }
}
