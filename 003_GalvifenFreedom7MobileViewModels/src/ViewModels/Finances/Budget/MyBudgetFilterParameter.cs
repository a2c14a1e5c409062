using Galvifen.Freedom7.Mobile.Services.DTO.Finance;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Budget
{
    /// <summary>
    /// Selects a category and funding envelope for the budget screens.
    /// </summary>
    public class MyBudgetFilterParameter
    {
        public string ExpenseCategoryId { get; set; }
        /// <summary>
        /// Nullable; without it the category screen lists every envelope.
        /// </summary>
        public FundingEnvelopeType? Funding { get; set; }
        public bool ShouldHidePersonalized { get; set; }
    }
}
