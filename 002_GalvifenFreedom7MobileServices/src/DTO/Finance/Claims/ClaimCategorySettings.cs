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
        /// Gets or sets the tooltip of the mode of travel
        /// </summary>
        public string ToolTipMessage { get; set; }

        /// <summary>
        /// Gets or sets the claim the settings were read for (GetCategorySettings); 0 for a new claim
        /// </summary>
        public int ClaimId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the claim's saved mode of travel shows commercial
        /// travel allowances
        /// </summary>
        public bool ShowCommercialTravelAllowances { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the claim's saved mode of travel shows PMV travel
        /// allowances
        /// </summary>
        public bool ShowPMVTravelAllowances { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the category asks for the travel stop (the
        /// departing and departed part dates)
        /// </summary>
        public bool ShowTravelStopData { get; set; }

        /// <summary>
        /// Gets or sets the departing part's date dynamic field id
        /// </summary>
        public int? PartDepartingDynamicFieldId { get; set; }

        /// <summary>
        /// Gets or sets the departed part's date dynamic field id
        /// </summary>
        public int? PartDepartedDynamicFieldId { get; set; }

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
