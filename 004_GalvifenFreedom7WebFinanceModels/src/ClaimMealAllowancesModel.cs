/*
 * One dated meal allowance entry: who it covers (member, spouse and a count of dependants with a
 * maximum), the meal zone and rate for breakfast, lunch and dinner, and meal, incidental and
 * miscellaneous amounts, each with a Show flag and with disabled flags for the people fields.
 */
using System;
namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class ClaimMealAllowancesModel
    {
        public DateTime Date { get; set; }
        public bool IsMember { get; set; }
        public bool IsSpouse { get; set; }
        public int NumberOfDepentants { get; set; }
        public int MaxNumberOfDepentants { get; set; }
        public string BreakfastMealZoneId { get; set; }
        public string LunchMealZoneId { get; set; }
        public string DinnerMealZoneId { get; set; }
        public bool IsMemberDisabled { get; set; }
        public bool IsSpouseDisabled { get; set; }
        public bool NumberOfDepentantsDisabled { get; set; }
        /// <summary>
        /// Rates and amounts are stored as given, because this class computes no total from them or
        /// from the people counted.
        /// </summary>
        public decimal BreakfastRate { get; set; }
        public decimal LunchRate { get; set; }
        public decimal DinnerRate { get; set; }
        public bool ShowMealAmount { get; set; }
        public decimal MealAmount { get; set; }
        public bool ShowIncidentalAmount { get; set; }
        public string IncidentalAmountZoneId { get; set; }
        public decimal IncidentalAmount { get; set; }
        public bool ShowMiscellaneousAmount { get; set; }
        public string MiscellaneousAmountZoneId { get; set; }
        public decimal MiscellaneousAmount { get; set; }
        public int ExpenseCategoryID { get; set; }
    }
}
