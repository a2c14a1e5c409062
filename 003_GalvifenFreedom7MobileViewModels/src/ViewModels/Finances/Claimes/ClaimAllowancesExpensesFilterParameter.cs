/*
 * Holds filter values for claim allowance and expense lists: an optional funding envelope type, a
 * subtype name and an expense category id.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Finance;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes
{
    public class ClaimAllowancesExpensesFilterParameter
    {
        public FundingEnvelopeType? Funding { get; set; }
        public string SubtypeName { get; set; }
        public int ExpenseCategoryId { get; set; }
    }
}
