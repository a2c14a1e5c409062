/*
 * Records one amount loaded to a ReloCard for an expense category, with the DateTime of the load.
 */
using System;
namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class AdvanceReloCardInfoModel
    {
        public int ExpenseCategoryId { get; set; }
        public string ExpenseCategoryName { get; set; }
        public decimal LoadedAmount { get; set; }
        public DateTime Date { get; set; }
    }
}
