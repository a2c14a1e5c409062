namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims
{
    using System.Collections.Generic;

    /// <summary>
    /// Claim category expense model
    /// </summary>
    public class ClaimCategorySettings
    {
        /// <summary>
        /// Gets or sets a value indicating whether show allowances
        /// </summary>
        public bool ShowAllowances { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this category has fixed expenses
        /// </summary>
        public bool IsFixedExpenses { get; set; }

        /// <summary>
        /// Gets or sets fixed expenses. It is fixed model.
        /// </summary>
        public List<ClaimExpenseModel> FixedExpenses { get; set; }

        /// <summary>
        /// Gets or sets meal allowances start date dynamic field id
        /// </summary>
        public int? MealAllowancesStartDateDynamicFieldId { get; set; }

        /// <summary>
        /// Gets or sets meal allowances end date dynamic field id
        /// </summary>
        public int? MealAllowancesEndDateDynamicFieldId { get; set; }

        /// <summary>
        /// Gets or sets mode of travel dynamic field id
        /// </summary>
        public int? ModeOfTravelDynamicFieldId { get; set; }

        /// <summary>
        /// Gets or sets a validation message
        /// </summary>
        public string ValidationMessage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is valid
        /// </summary>
        public bool IsValid { get; set; }
    }
}
