/*
 * Read-only advance expense line. Compared with AdvanceExpenseModel, it adds the category id and
 * name and drops the estimate, advances, remaining estimate and documents, while keeping the
 * requested and approved amounts and comments and the validity fields.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances
{
    public class AdvanceExpenseReadonlyModel
    {
        
        public int ExpenseCategoryId { get; set; }
        public string ExpenseCategoryName { get; set; }
        public int ExpenseSubTypeId { get; set; }
        public string ExpenseSubTypeName { get; set; }
        public FundingEnvelopeType FundingEnvelope { get; set; }
        public decimal? RequestedAmount { get; set; }
        public string RequestedComments { get; set; }
        public decimal? ApprovedAmount { get; set; }
        public string ApprovedComments { get; set; }
        public bool IsValid { get; set; }
        public string ValidationMessage { get; set; }
    }
}
