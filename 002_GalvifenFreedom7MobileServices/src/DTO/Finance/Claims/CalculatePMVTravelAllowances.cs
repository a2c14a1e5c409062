namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims
{
    using System;

    /// <summary>
    /// Calculate PMV travel allowances
    /// </summary>
    public class CalculatePMVTravelAllowances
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
        /// Gets or sets PMV travel allowances
        /// </summary>
        public ClaimPMVTravelAllowances PMVTravelAllowances { get; set; }
    }
}
