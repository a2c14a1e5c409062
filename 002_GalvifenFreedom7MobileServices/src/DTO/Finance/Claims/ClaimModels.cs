/*
 * An editable claim model and its per-day meal allowances. ClaimModel gathers amounts, status,
 * meal allowance days, commercial and PMV travel allowances, expenses, comments and dynamic
 * fields, and its constructor creates each collection and allowance object so a new claim has none
 * of them null. ClaimMealAllowancesModel holds zone, country, city and rate values for each meal,
 * with flags for which inputs are disabled or shown, and can be copied from another instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims
{
    /// <summary>
    /// Breakfast, lunch and dinner each have their own zone id, country, city, rate and IsInt flag;
    /// MealAmount is stored, not computed from the rates in this class.
    /// </summary>
    public class ClaimMealAllowancesModel
    {
        public DateTime Date { get; set; }
        public int ExpenseCategoryID { get; set; }
        public bool IsMember { get; set; }
        public bool IsSpouse { get; set; }
        public int NumberOfDepentants { get; set; }
        public int MaxNumberOfDepentants { get; set; }

        public string BreakfastMealZoneId { get; set; }
        public string LunchMealZoneId { get; set; }
        public string DinnerMealZoneId { get; set; }

        public string BreakfastMealCountry { get; set; }
        public string LunchMealCountry { get; set; }
        public string DinnerMealCountry { get; set; }

        public string BreakfastMealCity { get; set; }
        public string LunchMealCity { get; set; }
        public string DinnerMealCity { get; set; }

        public string IncidentalAmountZoneId { get; set; }
        public string MiscellaneousAmountZoneId { get; set; }

        public bool IsMemberDisabled { get; set; }
        public bool IsSpouseDisabled { get; set; }
        public bool NumberOfDepentantsDisabled { get; set; }

        public decimal BreakfastRate { get; set; }
        public decimal LunchRate { get; set; }
        public decimal DinnerRate { get; set; }
        public decimal MealAmount { get; set; }

        /// <summary>
        /// Each Show flag sits beside the amount it governs; nothing here clears an amount when its
        /// flag is false.
        /// </summary>
        public bool ShowIncidentalAmount { get; set; }
        public bool ShowMealAmount { get; set; }
        public decimal IncidentalAmount { get; set; }

        public bool ShowMiscellaneousAmount { get; set; }
        public decimal MiscellaneousAmount { get; set; }

        public bool IsIntBreakfast { get; set; }

        public bool IsIntLunch { get; set; }

        public bool IsIntDinner { get; set; }

        /// <summary>
        /// Only the incidental and miscellaneous zone ids are set, to empty strings; the meal zone,
        /// country and city strings start null.
        /// </summary>
        public ClaimMealAllowancesModel()
        {
            IncidentalAmountZoneId = MiscellaneousAmountZoneId = string.Empty;
        }

        /// <summary>
        /// Copies field by field, and item must not be null or the first read throws
        /// NullReferenceException. ExpenseCategoryID, the six meal country and city fields and
        /// ShowMealAmount are not assigned, so they keep their defaults (0, null, false). This
        /// constructor does not run the parameterless one.
        /// </summary>
        public ClaimMealAllowancesModel(ClaimMealAllowancesModel item)

        {
            Date = item.Date;
            IsMember = item.IsMember;
            IsSpouse = item.IsSpouse;
            NumberOfDepentants = item.NumberOfDepentants;

            BreakfastMealZoneId = item.BreakfastMealZoneId;
            LunchMealZoneId = item.LunchMealZoneId;
            DinnerMealZoneId = item.DinnerMealZoneId;

            BreakfastRate = item.BreakfastRate;
            LunchRate = item.LunchRate;
            DinnerRate = item.DinnerRate;

            IncidentalAmount = item.IncidentalAmount;
            IncidentalAmountZoneId = item.IncidentalAmountZoneId;

            MiscellaneousAmount = item.MiscellaneousAmount;
            MiscellaneousAmountZoneId = item.MiscellaneousAmountZoneId;

            IsMemberDisabled = item.IsMemberDisabled;
            IsSpouseDisabled = item.IsSpouseDisabled;
            NumberOfDepentantsDisabled = item.NumberOfDepentantsDisabled;

            MealAmount = item.MealAmount;

            ShowIncidentalAmount = item.ShowIncidentalAmount;
            ShowMiscellaneousAmount = item.ShowMiscellaneousAmount;
            MaxNumberOfDepentants = item.MaxNumberOfDepentants;
            IsIntBreakfast = item.IsIntBreakfast;

            IsIntLunch = item.IsIntLunch;

            IsIntDinner = item.IsIntDinner;
        }
    }

    /// <summary>
    /// Shows as "[ClaimId] Name" in the debugger, for example "[42] Relocation".
    /// </summary>
    [DebuggerDisplay("[{ClaimId}] {Name}")]
    public class ClaimModel
    {
        public int ClaimId { get; set; }
        public string Name { get; set; }
        public decimal Amount { get; set; }
        public ClaimStatus Status { get; set; }
        public DateTimeOffset CreatedDate { get; set; }
        public DateTimeOffset? SubmittedDate { get; set; }
        public int ExpenseCategoryId { get; set; }
        public List<ClaimMealAllowancesModel> MealAllowances { get; set; }
        public bool IsMileageClaimed { get; set; }
        public ClaimCommercialTravelAllowances CommercialTravelAllowances { get; set; }
        public ClaimPMVTravelAllowances PMVTravelAllowances { get; set; }

        public List<ClaimExpenseModel> Expenses { get; set; }

        /// <summary>
        /// Comment is a single string, while Comments is the list of authored finance comments.
        /// </summary>
        public string Comment { get; set; }
        public List<FinanceCommentsModel> Comments { get; set; }
        public List<DynamicFieldValue> DynamicFields { get; set; }

        /// <summary>
        /// Every list and both travel allowance objects are created here, so code can add to them
        /// or set their fields on a new claim without null checks.
        /// </summary>
        public ClaimModel()
        {
            DynamicFields = new List<DynamicFieldValue>();
            MealAllowances = new List<ClaimMealAllowancesModel>();
            Expenses = new List<ClaimExpenseModel>();
            PMVTravelAllowances = new ClaimPMVTravelAllowances();
            CommercialTravelAllowances = new ClaimCommercialTravelAllowances();
        }
    }
}
