/*
 * A dated amount recorded against one expense category.
 */
using System;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Budget
{
    public class TotalDetailModel
    {
        public int ExpenseCategoryId { get; set; }
        public decimal Amount { get; set; }
        public DateTimeOffset Date { get; set; }
    }
}
