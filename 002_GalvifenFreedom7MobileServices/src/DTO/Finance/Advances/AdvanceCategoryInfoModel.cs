/*
 * Advance-request category DTOs. One is a category with its validation result, one is a read-only
 * view that pairs the requested and approved amounts and comments for each category, and one is an
 * estimate row for each subtype, used when creating expenses from an advance. Only
 * AdvanceCategoryInfoModel has behaviour: it converts itself to the shared ExpenseCategoryModel.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances
{
    public class AdvanceCategoryInfoModel
    {
        public int ExpenseCategoryId { get; set; }
        public string ExpenseCategoryName { get; set; }
        public bool IsValid { get; set; }
        public string ValidationMessage { get; set; }

        /// <summary>
        /// Carries over only the id, and ExpenseCategoryName into Name; IsValid and
        /// ValidationMessage are dropped. Each call returns a new object.
        /// </summary>
        public ExpenseCategoryModel ToExpenseCategoryModel()
        {
            return new ExpenseCategoryModel
            {
                ExpenseCategoryId = ExpenseCategoryId,
                Name = ExpenseCategoryName
            };
        }
    }

    public class AdvanceCategoryReadonlyModel
    {
        public int ExpenseCategoryId { get; set; }
        public string ExpenseCategoryName { get; set; }
        public decimal? RequestedAmount { get; set; }
        public string RequestedComments { get; set; }
        public decimal? ApprovedAmount { get; set; }
        public string ApprovedComments { get; set; }

        public bool IsValid { get; set; }
        public string ValidationMessage { get; set; }
    }

    public class AdvanceCreateExpenseModel
    {
        public int ExpenseCategoryId { get; set; }
        public int ExpenseSubTypeId { get; set; }
        public string ExpenseSubTypeName { get; set; }
        public FundingEnvelopeType FundingEnvelope { get; set; }

        /// <summary>
        /// Estimate, Advances and RemainingEstimate are each nullable and independent; this class
        /// does not compute any of them from the others.
        /// </summary>
        public decimal? Estimate { get; set; }
        public decimal? Advances { get; set; }

        public decimal? RemainingEstimate { get; set; }

        public bool IsValid { get; set; }
        public string ValidationMessage { get; set; }
    }
}
