/*
 * One budget line per expense sub type and funding envelope, with estimate, actual, advanced and
 * remaining estimate amounts, all stored as given and not computed here.
 */
namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class MyBudgetItemModel
    {
        public string ExpenseSubTypeId { get; set; }
        public string ExpenseSubTypeName { get; set; }
        public FundingEnvelopeType FundingEnvelope { get; set; }
        public decimal Estimate { get; set; }
        public decimal Actual { get; set; }
        public decimal Advanced { get; set; }
        public decimal RemainingEstimate { get; set; }
    }
}
