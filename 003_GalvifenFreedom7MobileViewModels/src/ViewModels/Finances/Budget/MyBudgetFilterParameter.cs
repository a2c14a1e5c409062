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
        /// Nullable; the category screen reads Funding.Value, so it must be set before that screen
        /// loads.
        /// </summary>
        public FundingEnvelopeType? Funding { get; set; }
        public bool ShouldHidePersonalized { get; set; }
    }
}
