/*
 * Carries one category line of an advance for display, pairing the requested amount and comments
 * with the approved amount and comments.
 */
namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class AdvanceCategoryReadonlyModel
    {
        public int ExpenseCategoryId { get; set; }
        public string ExpenseCategoryName { get; set; }
        /// <summary>
        /// Nullable, so an amount not yet entered or approved stays null instead of reading as
        /// zero.
        /// </summary>
        public decimal? RequestedAmount { get; set; }
        public string RequestedComments { get; set; }
        public decimal? ApprovedAmount { get; set; }
        public string ApprovedComments { get; set; }
        public bool IsValid { get; set; }
        public string ValidationMessage { get; set; }
    }
}
