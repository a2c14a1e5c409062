/*
 * Wraps a single ClaimExpenseModel so it can be passed as one parameter.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes
{
    public class ClaimEditParameter
    {
        public ClaimExpenseModel Expense { get; set; }
    }
}
