/*
 * Request shape for PMV travel allowances: the category, the mode of travel id, an optional start
 * date and a ClaimPMVTravelAllowances payload.
 */
using System;
namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class CalculatePMVTravelAllowances
    {
        public int ExpenseCategoryId { get; set; }
        public string ModeOfTravelId { get; set; }
        public DateTimeOffset? StartDate { get; set; }
        public ClaimPMVTravelAllowances PMVTravelAllowances { get; set; }
    }
}
