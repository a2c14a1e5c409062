// Stand-in for the Freedom7 server: the finance policy of the relocation office (seed.json
// "finance": expense categories with their claim and advance fields and allowance rules, expense
// sub-types with their funding envelope, dynamic fields, meal, kilometric and sales tax rates,
// ceilings, screen buttons) and each move's office figures (seed.json moves[].finance: estimates
// by sub-type, payments made, amounts paid to third parties). Helpers shared by the
// claim, advance, budget, expense and receipt routes.
using System;
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.Services.DTO;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.PaymentHistory;
using Newtonsoft.Json;

namespace Freedom7Server
{
    public class FinancePolicy
    {
        public List<ExpenseCategorySeed> Categories = new List<ExpenseCategorySeed>();
        public List<ExpenseSubTypeSeed> SubTypes = new List<ExpenseSubTypeSeed>();
        public List<DynamicFieldInfo> Fields = new List<DynamicFieldInfo>();
        /// <summary>
        /// Mode of travel id (dictionary "modesoftravel") to the allowance it gives: "PMV" or
        /// "Commercial".
        /// </summary>
        public Dictionary<string, string> ModesOfTravel = new Dictionary<string, string>();
        public List<MealRate> MealRates = new List<MealRate>();
        /// <summary>
        /// Dollars a kilometre by province of vehicle registration; ids starting with "_" have
        /// no standard rate (the member enters it).
        /// </summary>
        public Dictionary<string, decimal> KilometricRates = new Dictionary<string, decimal>();
        /// <summary>
        /// Places of vehicle registration besides the provinces (ids starting with "_").
        /// </summary>
        public List<SeedItem> OtherRegistrations = new List<SeedItem>();
        /// <summary>
        /// Share of the kilometric rate paid for each vehicle type (dictionary "vehicletypes").
        /// </summary>
        public Dictionary<string, decimal> VehicleRateFactors = new Dictionary<string, decimal>();
        /// <summary>
        /// Sales tax percent by province.
        /// </summary>
        public Dictionary<string, decimal> SalesTax = new Dictionary<string, decimal>();
        public List<CeilingSeed> Ceilings = new List<CeilingSeed>();
        public List<ScreenButton> ScreenButtons = new List<ScreenButton>();
    }

    public class ExpenseCategorySeed : ExpenseCategoryModel
    {
        /// <summary>
        /// "Incidentals" or "Miscellaneous": the daily amount the meal allowances of its claims
        /// add, if any.
        /// </summary>
        public string Allowance;
        /// <summary>
        /// Its PMV mileage also pays the distance driven on site.
        /// </summary>
        public bool OnSiteDistance;
        /// <summary>
        /// An advance may be asked for it.
        /// </summary>
        public bool Advance;
        /// <summary>
        /// Reimbursed once a move.
        /// </summary>
        public bool OncePerMove;
        public List<int> ClaimFields = new List<int>();
        public List<int> AdvanceFields = new List<int>();
        public List<int> ExpenseFields = new List<int>();
    }

    public class ExpenseSubTypeSeed : ExpenseSubTypeModel
    {
        public FundingEnvelopeType FundingEnvelope;
        public List<int> Fields = new List<int>();
    }

    /// <summary>
    /// Daily rates of the meal zones listed (one person each meal); a zone in no list is outside
    /// the rate tables and keeps the rates the member enters.
    /// </summary>
    public class MealRate
    {
        public List<string> Zones = new List<string>();
        public decimal Breakfast;
        public decimal Lunch;
        public decimal Dinner;
        public decimal Incidentals;
        public decimal Miscellaneous;
    }

    /// <summary>
    /// The most the policy pays for one kind of home expense: a fixed amount or a percent of the
    /// sale price, before sales tax; OfficePays when the office pays the supplier directly.
    /// </summary>
    public class CeilingSeed
    {
        public string SubType;
        public decimal Fixed;
        public decimal Percent;
        public bool OfficePays;
    }

    /// <summary>
    /// The office's finance figures of a move and its reconciliation consent.
    /// </summary>
    public class MoveFinance
    {
        /// <summary>
        /// Estimate by expense sub-type id.
        /// </summary>
        public Dictionary<int, decimal> Estimates = new Dictionary<int, decimal>();
        /// <summary>
        /// What the office paid third-party service providers for the move.
        /// </summary>
        public decimal ClaimedByTPSP;
        public DateTimeOffset? TAApprovalDate;
        /// <summary>
        /// Payments made before the stand-in started; later ones are kept in the store.
        /// </summary>
        public List<PaymentHistoryDTO> Payments = new List<PaymentHistoryDTO>();
        public DateTimeOffset? ReconConsentDate;
    }

    public static class Finance
    {
        public static FinancePolicy Policy(Store store) => store.Content.Finance;

        public static ExpenseCategorySeed Category(Store store, int categoryId) => Policy(store).Categories.FirstOrDefault(c => c.ExpenseCategoryId == categoryId);

        /// <summary>
        /// The category, else 404.
        /// </summary>
        public static ExpenseCategorySeed KnownCategory(Store store, int categoryId) =>
            Api.Found(Category(store, categoryId), "The expense category was not found.");

        public static ExpenseSubTypeSeed SubType(Store store, int subTypeId) => Policy(store).SubTypes.FirstOrDefault(s => s.ExpenseSubTypeId == subTypeId);

        /// <summary>The meal rates that cover the meal zone, else null.</summary>
        public static MealRate MealRateIn(Store store, string zone) => Policy(store).MealRates.FirstOrDefault(r => r.Zones.Contains(zone, StringComparer.OrdinalIgnoreCase));

        public static List<ExpenseSubTypeSeed> SubTypes(Store store, int categoryId) => Policy(store).SubTypes.Where(s => s.ExpenseCategoryId == categoryId).ToList();

        public static List<DynamicFieldInfo> Fields(Store store, IEnumerable<int> fieldIds) =>
            (fieldIds ?? Enumerable.Empty<int>()).Select(id => Policy(store).Fields.First(f => f.FieldId == id)).ToList();

        public static MoveFinance Of(MoveRecord move) => move.Finance ??= new MoveFinance();

        static readonly JsonSerializerSettings Restore = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };

        /// <summary>
        /// Runs a change of the store; when it is refused (ApiException) the record given and the
        /// move's expenses are put back as they were, so a refused request changes nothing.
        /// </summary>
        public static T Undoable<T>(Store store, int moveId, object record, Func<T> work)
        {
            var expenses = store.ForMove<ExpenseModel>(moveId);
            var before = expenses.Select(e => (Expense: e, Json: JsonConvert.SerializeObject(e))).ToList();
            var saved = record == null ? null : JsonConvert.SerializeObject(record);
            try
            {
                return work();
            }
            catch (ApiException)
            {
                expenses.Clear();
                foreach (var (e, json) in before)
                {
                    JsonConvert.PopulateObject(json, e, Restore);
                    expenses.Add(e);
                }
                if (record != null)
                    JsonConvert.PopulateObject(saved, record, Restore);
                throw;
            }
        }

        /// <summary>Records that the office paid the member what it approved of an advance or a claim.</summary>
        public static void Paid(Store store, int moveId, string type, string name, string category, DateTimeOffset submitted, decimal requested, decimal? paid) =>
            store.ForMove<PaymentHistoryDTO>(moveId).Add(new PaymentHistoryDTO
            {
                ApprovalDate = DateTime.UtcNow,
                TransactiontType = type,
                ExpenseClaimName = name,
                ClaimCategory = category,
                SubmittedDate = submitted.UtcDateTime,
                SubmittedAmount = (double)requested,
                TotalAmount = (double)paid,
                Paid = (double)paid,
                OutstandingAmount = 0
            });

        /// <summary>
        /// The member's name, as the office writes it on comments.
        /// </summary>
        public static string Member(MoveRecord move) => $"{move.Move.FirstName} {move.Move.LastName}";

        public static decimal Round(decimal amount) => Math.Round(amount, 2, MidpointRounding.AwayFromZero);

        /// <summary>
        /// One value per field (the last sent), new values numbered.
        /// </summary>
        public static List<DynamicFieldValue> Normalize(Store store, List<DynamicFieldValue> values)
        {
            var list = (values ?? new List<DynamicFieldValue>()).Where(v => v != null).GroupBy(v => v.FieldId).Select(g => g.Last()).ToList();
            foreach (var v in list.Where(v => v.FieldValueId == 0))
                v.FieldValueId = store.NextId();
            return list;
        }

        public static string Value(List<DynamicFieldValue> values, int? fieldId) =>
            fieldId == null ? null : values?.LastOrDefault(v => v.FieldId == fieldId)?.FieldValue;

        /// <summary>
        /// The message of the first field that needs a value and has none (a required check box
        /// must be ticked), else null.
        /// </summary>
        public static string MissingRequired(IEnumerable<DynamicFieldInfo> fields, List<DynamicFieldValue> values)
        {
            foreach (var f in fields)
            {
                var value = Value(values, f.FieldId);
                var rule = f.ValidationsInfo?.FirstOrDefault(v => v.ValidationType == DynamicFieldValidationType.Required);
                var missing = f.TypeInfo?.FieldType == DynamicFieldType.BooleanRequired
                    ? !(bool.TryParse(value, out var ticked) && ticked)
                    : rule != null && string.IsNullOrWhiteSpace(value);
                if (missing)
                    return rule?.ErrorMessage ?? f.TypeInfo?.ValidationErrorMessage ?? $"{f.Title} is required.";
            }
            return null;
        }

        /// <summary>
        /// A date value of a dynamic field, or null when empty or not a date.
        /// </summary>
        public static DateTimeOffset? Date(string value) =>
            DateTimeOffset.TryParse(value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal, out var d) ? d : (DateTimeOffset?)null;
    }
}
