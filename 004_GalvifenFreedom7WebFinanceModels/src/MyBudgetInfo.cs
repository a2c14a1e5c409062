/*
 * Budget summary made of five MyBudgetInfoItem figures, each a Total with a nullable Spent, for
 * custom funding, personalised funding, total estimate, total claimed and the total loaded to the
 * ReloCard.
 */
namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class MyBudgetInfoItem
    {
        public decimal? Spent { get; set; }
        public decimal Total { get; set; }
    }

    public class MyBudgetInfo
    {
        public MyBudgetInfoItem CustomFunding { get; set; }
        public MyBudgetInfoItem PersonalisedFunding { get; set; }
        public MyBudgetInfoItem TotalEstimate { get; set; }
        public MyBudgetInfoItem TotalClaimed { get; set; }
        public MyBudgetInfoItem TotalLoadedToReloCard { get; set; }
    }
}
