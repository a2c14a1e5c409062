/*
 * One subtype row of a budget category, with its funding envelope and its estimate, actual,
 * advanced and remaining amounts.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Budget
{
    public class MyBudgetItemModel
    {
        /// <summary>
        /// Held as a string here, while the advance and claim expense models use an int subtype id.
        /// </summary>
        public string ExpenseSubTypeId { get; set; }
        public string ExpenseSubTypeName { get; set; }
        public FundingEnvelopeType FundingEnvelope { get; set; }
        public decimal Estimate { get; set; }
        public decimal Actual { get; set; }
        public decimal Advanced { get; set; }
        public decimal RemainingEstimate { get; set; }
    }
}
