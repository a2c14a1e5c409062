namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Calculate meal allowances
    /// </summary>
    public class CalculateMealAllowances
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalculateMealAllowances"/> class.
        /// </summary>
        public CalculateMealAllowances()
        {
            // Starts with an empty list so callers can add to it without a null check.
            this.MealAllowances = new List<ClaimMealAllowancesModel>();
        }

        /// <summary>
        /// Gets or sets expense category id
        /// </summary>
        public int ExpenseCategoryId { get; set; }

        /// <summary>
        /// Gets or sets start date
        /// </summary>
        public DateTimeOffset StartDate { get; set; }

        /// <summary>
        /// Gets or sets end date
        /// </summary>
        public DateTimeOffset EndDate { get; set; }

        /// <summary>
        /// Gets or sets meal allowances
        /// </summary>
        public List<ClaimMealAllowancesModel> MealAllowances { get; set; }
    }
}
