namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims
{
    using System;

    /// <summary>
    /// Calculate commercial travel allowances
    /// </summary>
    public class CalculateCommercialTravelAllowances
    {
        /// <summary>
        /// Gets or sets expense category id
        /// </summary>
        public int ExpenseCategoryId { get; set; }

        /// <summary>
        /// Gets or sets mode of travel id
        /// </summary>
        public string ModeOfTravelId { get; set; }

        /// <summary>
        /// Gets or sets start date
        /// </summary>
        public DateTimeOffset? StartDate { get; set; }

        /// <summary>
        /// Gets or sets commercial travel allowances
        /// </summary>
        public ClaimCommercialTravelAllowances CommercialTravelAllowances { get; set; }
    }
}
