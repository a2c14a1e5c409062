/*
 * An amount for one expense category at a DateTimeOffset.
 */
using System;
namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class TotalDetailModel
    {
        public int ExpenseCategoryId { get; set; }
        public decimal Amount { get; set; }

        public DateTimeOffset Date { get; set; }
    }
}
