/*
 * One dashboard budget entry with a title and nullable spent and balance amounts, where null means
 * no value.
 */
namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class BudgetInfoDashboardItem
    {
        public int BudgetInfoDashboardItemId { get; set; }
        public string Title { get; set; }
        public decimal? Spent { get; set; }
        public decimal? Balance { get; set; }
    }
}
