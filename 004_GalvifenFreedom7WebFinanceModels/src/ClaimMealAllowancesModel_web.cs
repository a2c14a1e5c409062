/*
 * A variant of ClaimMealAllowancesModel that keeps a country and a city beside each meal's zone id
 * and adds an IsInt flag for each meal. The other members match one for one, so code that copies
 * between the two types must map the extra fields as well.
 */
using System;

namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class ClaimMealAllowancesModel_web
    {
        public DateTime Date { get; set; }
        public bool IsMember { get; set; }
        public bool IsSpouse { get; set; }
        /// <summary>
        /// The count and its maximum are separate ints, and nothing here keeps NumberOfDepentants
        /// at or below MaxNumberOfDepentants.
        /// </summary>
        public int NumberOfDepentants { get; set; }
        public int MaxNumberOfDepentants { get; set; }
        public string BreakfastMealZoneId { get; set; }
        public string LunchMealZoneId { get; set; }
        public string DinnerMealZoneId { get; set; }
        /// <summary>
        /// Country and city are kept per meal, so breakfast, lunch and dinner on the same day can
        /// each have a different place.
        /// </summary>
        public string BreakfastMealCountry { get; set; }
        public string LunchMealCountry { get; set; }
        public string DinnerMealCountry { get; set; }
        public string BreakfastMealCity { get; set; }
        public string LunchMealCity { get; set; }
        public string DinnerMealCity { get; set; }
        public bool IsMemberDisabled { get; set; }
        public bool IsSpouseDisabled { get; set; }
        public bool NumberOfDepentantsDisabled { get; set; }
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
        public bool IsIntBreakfast { get; set; }
        public bool IsIntLunch { get; set; }
        public bool IsIntDinner { get; set; }
        public int ExpenseCategoryID { get; set; }
    }
}
