/*
 * Request shape for commercial travel allowances: the category, a string mode of travel id, an
 * optional start date and the current allowance values.
 */
using System;
namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class CalculateCommercialTravelAllowances
    {
        public int ExpenseCategoryId { get; set; }
        public string ModeOfTravelId { get; set; }
        public DateTimeOffset? StartDate { get; set; }
        public ClaimCommercialTravelAllowances CommercialTravelAllowances { get; set; }
    }
}
