// Stand-in for the Freedom7 server: the move's claims (ClaimService). A claim is made either
// through the claim flow, whose draft (ClaimDraft with the flow state as JSON) is created, saved
// and finally saved as submitted, or on the claim form (ClaimModel: expenses of the move, meal
// allowances, mileage, dynamic fields, comment), which is created, changed and submitted. Both
// kinds are listed, read (editable, read-only and report views), submitted and deleted here; the
// amounts are worked out from what was sent: expense lines, meal allowances priced from the meal
// zone rates and mileage from the kilometric rates of the finance policy. The office's review is
// the stand-in route POST /_office/{moveId}/claims/{claimId}/assess; a rejected or returned claim
// goes back to draft (UnsubmitDraft), an unsuccessful one does not; a reviewed one is acknowledged
// by the member (reconciled) and then paid by the office (the same route).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Freedom7Server
{
    public class ReceiptOut
    {
        public string ReceiptID;
        public string FileName;
        public string FileType;
    }

    /// <summary>
    /// A line of a claim: an expense of the move put on it, or an expense entered in the claim
    /// flow. ExpenseStatus is the office's decision (0 none, 4 approved, 5 rejected, 6 partly).
    /// </summary>
    public class ClaimLine
    {
        public int? ExpenseId;
        public string Name;
        public int ExpenseSubTypeId;
        public string ExpenseSubTypeName;
        public string MerchantName;
        public FundingEnvelopeType FundingEnvelope;
        public decimal Amount;
        public decimal RequestedAmount => Amount;
        public decimal EligibleAmount;
        public int ExpenseStatus;
        public string Comment;
        public bool IsValid;
        public DateTimeOffset? TransactionDate;
        public DateTimeOffset? ExpenseDate => TransactionDate;
        public List<ReceiptOut> Receipts = new List<ReceiptOut>();
    }

    /// <summary>
    /// A stored claim. Model is the claim form's content; Draft is set instead for a claim made
    /// through the claim flow.
    /// </summary>
    public class ClaimRecord : ClaimListModel
    {
        public ClaimModel Model;
        public ClaimDraft Draft;
        public List<ClaimLine> Lines = new List<ClaimLine>();
        /// <summary>
        /// The meal allowances of AllowancesAmount (the rest is mileage).
        /// </summary>
        public decimal MealsAmount;
        public decimal AllowancesEligible;
        public List<FinanceCommentsModel> History = new List<FinanceCommentsModel>();
        public DateTimeOffset? ReviewedDate;
        public string ProcessedBy;
    }

    /// <summary>
    /// A claim as every claim read returns it: the list row, the read-only claim and the claim
    /// form in one.
    /// </summary>
    public class ClaimOut
    {
        public int ClaimId;
        public string Name;
        public ClaimStatus Status;
        public string StatusString;
        public DateTimeOffset CreatedDate;
        public DateTimeOffset? SubmittedDate;
        public DateTimeOffset? ReviewedDate;
        public decimal Amount;
        public decimal AllowancesAmount;
        public decimal? EligibleAmount;
        public string Payee;
        public int ExpenseCategoryId;
        public string ExpenseCategoryName;
        public string ProcessedBy;
        public List<ClaimLine> Expenses;
        public List<FinanceCommentsModel> Comments;
        public List<DynamicFieldValue> DynamicFields;
        public List<DynamicFieldInfo> DynamicFieldsInfo;
        public List<ClaimMealAllowancesModel> MealAllowances;
        public bool IsMileageClaimed;
        public ClaimCommercialTravelAllowances CommercialTravelAllowances;
        public ClaimPMVTravelAllowances PMVTravelAllowances;
        public string Comment;
    }

    /// <summary>
    /// The office's review of a submitted claim (stand-in route).
    /// </summary>
    public class ClaimDecision
    {
        public ClaimStatus Status;
        public string ProcessedBy;
        public string Comment;
        public List<ClaimLineDecision> Expenses = new List<ClaimLineDecision>();
    }

    public class ClaimLineDecision
    {
        public int ExpenseId;
        public decimal EligibleAmount;
        public string Comment;
    }

    public static class Claims
    {
        const string Office = "Relocation office";

        static readonly JsonSerializerSettings FlowSettings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

        public static void Map(WebApplication app, RouteGroupBuilder api, RouteGroupBuilder user)
        {
            const string fin = "/move/{moveId:int}/finances";
            const string fin1 = "/move/{moveId:int}/finances1";
            user.MapGet(fin1 + "/claims", (int moveId, HttpContext ctx, Store store) =>
            {
                var (move, list) = Of(ctx, store, moveId);
                lock (store)
                    return Api.Json(Api.Query(ctx, list.OfType<ClaimRecord>().Select(c => Out(store, c))));
            });
            user.MapGet(fin + "/claim/{claimId:int}", Get);
            user.MapGet(fin1 + "/claim/{claimId:int}/readonly", Get);
            user.MapGet(fin1 + "/claim_web/{claimId:int}", Get);
            user.MapGet(fin1 + "/ClaimReport/{claimId:int}", Report);
            user.MapPost(fin1 + "/claim", (int moveId, HttpContext ctx, Store store) => Save(moveId, ctx, store, true, false));
            user.MapPut(fin1 + "/claim", (int moveId, HttpContext ctx, Store store) => Save(moveId, ctx, store, false, false));
            user.MapPost(fin + "/claim_web/submit", (int moveId, HttpContext ctx, Store store) => Save(moveId, ctx, store, true, true));
            user.MapPut(fin + "/claim_web/submit", (int moveId, HttpContext ctx, Store store) => Save(moveId, ctx, store, false, true));
            user.MapPut(fin + "/claim/{claimId:int}/submit", SubmitStored);
            user.MapPut(fin + "/claim/{claimId:int}/acknowledge", Acknowledge);
            user.MapGet(fin1 + "/ClaimDraft/{claimId:int}", (int moveId, int claimId, HttpContext ctx, Store store) =>
            {
                var (move, list) = Of(ctx, store, moveId);
                lock (store)
                    return Api.Json(DraftOf(Find(list, claimId)));
            });
            user.MapPost(fin1 + "/ClaimDraft", CreateDraft);
            user.MapPut(fin1 + "/ClaimDraft", UpdateDraft);
            user.MapDelete(fin1 + "/ClaimDraft/{claimId:int}", Delete);
            user.MapPost(fin1 + "/UnsubmitDraft/{claimId:int}", Unsubmit);

            user.MapGet(fin + "/claim/categories", (int moveId, HttpContext ctx, Store store) =>
            {
                Moves.Owned(ctx, store, moveId);
                return Api.Json(Expenses.Categories(store));
            });
            user.MapGet(fin + "/claim/category/{categoryId:int}/dynamicfields", (int moveId, int categoryId, HttpContext ctx, Store store) =>
            {
                Moves.Owned(ctx, store, moveId);
                return Api.Json(Finance.Fields(store, Finance.KnownCategory(store, categoryId).ClaimFields));
            });
            user.MapGet(fin + "/claim/category/{categoryId:int}/settings", Settings);
            user.MapGet(fin + "/claim/category/{categoryId:int}/{modeOfTravel}/settings", (int moveId, int categoryId, string modeOfTravel, HttpContext ctx, Store store) =>
            {
                Moves.Owned(ctx, store, moveId);
                Finance.KnownCategory(store, categoryId);
                if (!Finance.Policy(store).ModesOfTravel.TryGetValue(modeOfTravel, out var kind))
                    return Api.Json(new ClaimModeOfTravelSettings { IsValid = false, ValidationMessage = "Select a mode of travel." });
                return Api.Json(new ClaimModeOfTravelSettings { IsValid = true, ShowPMVTravelAllowances = kind == "PMV", ShowCommercialTravelAllowances = kind == "Commercial" });
            });
            user.MapGet(fin + "/claim/{claimId:int}/traveldeductions", (int moveId, int claimId, HttpContext ctx, Store store) =>
            {
                var (move, list) = Of(ctx, store, moveId);
                lock (store)
                    return Api.Json(TravelDeductions(store, list, claimId).ToTuple());
            });
            // The mileage settings of the move: the kilometric rate of its origin province.
            user.MapGet(fin + "/claim/modeoftravelsettings", (int moveId, HttpContext ctx, Store store) =>
            {
                var rate = KilometricRate(store, OriginProvince(Moves.Owned(ctx, store, moveId)), 0, out _).ToString(CultureInfo.InvariantCulture);
                return Api.Json(new[] { "MileageRate", "CommercialTravelAllowanceMileageRate" }.Select(id => new DictionaryItem { Id = id, Title = rate }));
            });
            user.MapGet(fin + "/claim/category/{categoryId:int}/expenses", (int moveId, int categoryId, HttpContext ctx, Store store) =>
            {
                var list = Expenses.Of(ctx, store, moveId);
                Finance.KnownCategory(store, categoryId);
                lock (store)
                    return Api.Json(list.Where(e => e.ExpenseCategoryId == categoryId && e.Status == ExpenseStatus.Draft).Select(e => new ClaimExpenseModel
                    {
                        ExpenseId = e.ExpenseId,
                        Name = e.Name,
                        ExpenseSubTypeId = e.ExpenseSubTypeId,
                        ExpenseSubTypeName = e.ExpenseSubTypeName,
                        MerchantName = e.MerchantName,
                        Amount = e.Amount,
                        RequestedAmount = e.Amount,
                        IsValid = e.IsValid,
                        FundingEnvelope = Finance.SubType(store, e.ExpenseSubTypeId).FundingEnvelope,
                        TransactionDate = e.TransactionDate
                    }).ToList());
            });
            user.MapGet(fin + "/claim/vehicleRegistrationProvinces", (int moveId, HttpContext ctx, Store store) =>
            {
                Moves.Owned(ctx, store, moveId);
                return Api.Json(RegistrationProvinces(ctx, store));
            });
            user.MapPost(fin + "/claim/calculate/meal_web", CalculateMeal);
            user.MapPost(fin + "/claim/calculate/commercialTravel", CalculateCommercial);
            user.MapPost(fin + "/claim/calculate/pmvTravel", CalculatePmv);
            user.MapPost(fin1 + "/CeilingRate", Ceiling);
            user.MapGet(fin1 + "/GetScreenButtons/{claimId:int}", (int moveId, int claimId, HttpContext ctx, Store store) =>
            {
                var (move, list) = Of(ctx, store, moveId);
                if (claimId != 0)
                    lock (store)
                        Find(list, claimId);
                return Api.Json(Finance.Policy(store).ScreenButtons);
            });
            // Claims are paid to the bank account of the user's profile.
            user.MapGet(fin + "/hasbankinfo", (int moveId, HttpContext ctx, Store store) =>
            {
                Moves.Owned(ctx, store, moveId);
                var p = Api.User(ctx).Profile;
                return Api.Json(!string.IsNullOrEmpty(p.BankId) && !string.IsNullOrEmpty(p.AccountNumber) && !string.IsNullOrEmpty(p.TransitNumber) ? "Yes" : "No");
            });
            app.MapPost("/_office/{moveId:int}/claims/{claimId:int}/assess", Assess);
        }

        static (MoveRecord, List<ClaimListModel>) Of(HttpContext ctx, Store store, int moveId) =>
            (Moves.Owned(ctx, store, moveId), store.ForMove<ClaimListModel>(moveId));

        static ClaimRecord Find(List<ClaimListModel> list, int claimId) =>
            Api.Found(list.OfType<ClaimRecord>().FirstOrDefault(x => x.ClaimId == claimId), "The claim was not found.");

        static ClaimDraft DraftOf(ClaimRecord c)
        {
            if (c.Draft == null)
                Api.Fail(404, "The claim was not made through the claim flow.");
            return c.Draft;
        }

        static bool Editable(ClaimRecord c) => c.Status == ClaimStatus.Draft || c.Status == ClaimStatus.Returned;

        /// <summary>
        /// The status of an expense on the claim: edited again while the office has returned the
        /// claim, else assigned.
        /// </summary>
        static ExpenseStatus OnClaim(ClaimRecord c) => c.Status == ClaimStatus.Returned ? ExpenseStatus.Editing : ExpenseStatus.Assigned;

        /// <summary>
        /// The claim itself: its form and the read-only claim that its detail acknowledges. The
        /// detail shows the office's review, and offers to acknowledge it, only for Approved, so a
        /// claim approved in part is Approved here; the list tells it apart.
        /// </summary>
        static IResult Get(int moveId, int claimId, HttpContext ctx, Store store)
        {
            var (move, list) = Of(ctx, store, moveId);
            lock (store)
            {
                var claim = Out(store, Find(list, claimId));
                if (claim.Status == ClaimStatus.PartiallyApproved)
                    claim.Status = ClaimStatus.Approved;
                return Api.Json(claim);
            }
        }

        static ClaimOut Out(Store store, ClaimRecord c)
        {
            var m = c.Model;
            return new ClaimOut
            {
                ClaimId = c.ClaimId,
                Name = c.Name,
                Status = c.Status,
                StatusString = c.Status.ToString(),
                CreatedDate = c.CreatedDate,
                SubmittedDate = c.SubmittedDate,
                ReviewedDate = c.ReviewedDate,
                Amount = c.Amount,
                AllowancesAmount = c.AllowancesAmount ?? 0,
                EligibleAmount = c.EligibleAmount,
                Payee = c.Payee,
                ExpenseCategoryId = c.ExpenseCategoryId,
                ExpenseCategoryName = c.ExpenseCategoryName,
                ProcessedBy = c.ProcessedBy,
                Expenses = c.Lines,
                Comments = c.History,
                DynamicFields = m?.DynamicFields ?? new List<DynamicFieldValue>(),
                DynamicFieldsInfo = Finance.Fields(store, Finance.Category(store, c.ExpenseCategoryId)?.ClaimFields),
                MealAllowances = m?.MealAllowances ?? FlowMeals(Flow(c.Draft.UserFlowStateJson)),
                IsMileageClaimed = m?.IsMileageClaimed ?? false,
                CommercialTravelAllowances = m?.CommercialTravelAllowances ?? new ClaimCommercialTravelAllowances(),
                PMVTravelAllowances = m?.PMVTravelAllowances ?? new ClaimPMVTravelAllowances { Vehicles = new List<ClaimPMVTravelVehicle>() }
            };
        }

        // ---- amounts ----

        static JObject Flow(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<JObject>(string.IsNullOrWhiteSpace(json) ? "{}" : json, FlowSettings) ?? new JObject();
            }
            catch (JsonException e)
            {
                throw new ApiException(400, "The claim draft is invalid. " + e.Message);
            }
        }

        static List<ClaimMealAllowancesModel> FlowMeals(JObject flow) =>
            (flow["mealAllowances"] as JArray ?? new JArray()).Select(t => t.ToObject<ClaimMealAllowancesModel>()).ToList();

        static decimal MealTotal(IEnumerable<ClaimMealAllowancesModel> meals) => meals.Sum(m =>
            m.MealAmount + (m.ShowIncidentalAmount ? m.IncidentalAmount : 0) + (m.ShowMiscellaneousAmount ? m.MiscellaneousAmount : 0));

        /// <summary>
        /// "ON_SITE_AIRLINE" or "HomeAppraisal" as words: "On site airline", "Home appraisal".
        /// </summary>
        static string Words(string type)
        {
            if (string.IsNullOrEmpty(type))
                return "Expense";
            var spaced = new StringBuilder();
            for (var i = 0; i < type.Length; i++)
            {
                var ch = type[i];
                if (ch == '_')
                    ch = ' ';
                else if (i > 0 && char.IsUpper(ch) && char.IsLower(type[i - 1]))
                    spaced.Append(' ');
                spaced.Append(ch);
            }
            var text = spaced.ToString().Trim().ToLowerInvariant();
            return char.ToUpperInvariant(text[0]) + text.Substring(1);
        }

        static ReceiptOut ReceiptFor(Store store, int moveId, int receiptId, string fileName)
        {
            var page = Receipts.Get(store, moveId, receiptId)?.Info.Pages.FirstOrDefault();
            return new ReceiptOut { ReceiptID = receiptId.ToString(), FileName = fileName ?? page?.FileName, FileType = page?.ContentType };
        }

        /// <summary>
        /// Works out a draft or returned claim's name, category, lines and amounts from its draft
        /// or form: meal allowances are priced again and mileage recomputed, so the amounts are
        /// the policy's. A claim past that keeps its lines; only its status is written through.
        /// </summary>
        static void Recompute(Store store, MoveRecord move, ClaimRecord c)
        {
            var moveId = move.Move.MoveId;
            var category = Finance.Category(store, c.ExpenseCategoryId);
            c.ExpenseCategoryName = category?.Name;
            c.Payee = Finance.Member(move);
            if (Editable(c))
            {
                var allowances = c.Draft != null ? FromFlow(store, move, category, c) : FromForm(store, move, category, c);
                c.AllowancesAmount = Finance.Round(allowances);
                c.MealsAmount = Finance.Round(MealTotal(c.Draft != null ? FlowMeals(Flow(c.Draft.UserFlowStateJson)) : c.Model.MealAllowances));
                c.Amount = Finance.Round(c.Lines.Sum(l => l.Amount) + allowances);
            }
            if (c.Draft != null)
            {
                var flow = Flow(c.Draft.UserFlowStateJson);
                flow["claimId"] = c.ClaimId;
                flow["moveId"] = moveId;
                flow["modified"] = DateTimeOffset.UtcNow.ToString("o");
                flow["status"] = c.Status.ToString();
                flow["amount"] = c.Amount;
                if (c.SubmittedDate != null)
                    flow["submitted"] = c.SubmittedDate.Value.ToString("o");
                else
                    flow.Remove("submitted");
                c.Draft.Id = c.ClaimId;
                c.Draft.MoveId = moveId;
                c.Draft.Status = (int)c.Status;
                c.Draft.ClaimName = c.Name;
                c.Draft.ClaimAmount = c.Amount;
                c.Draft.UserFlowStateJson = flow.ToString(Formatting.None);
            }
            else
            {
                c.Model.ClaimId = c.ClaimId;
                c.Model.Name = c.Name;
                c.Model.Status = c.Status;
                c.Model.CreatedDate = c.CreatedDate;
                c.Model.SubmittedDate = c.SubmittedDate;
                c.Model.Amount = c.Amount;
            }
        }

        /// <summary>
        /// Lines from the expenses entered in the claim flow (under the category's first
        /// sub-type); returns the meal allowances.
        /// </summary>
        static decimal FromFlow(Store store, MoveRecord move, ExpenseCategorySeed category, ClaimRecord c)
        {
            var flow = Flow(c.Draft.UserFlowStateJson);
            var first = Finance.SubTypes(store, c.ExpenseCategoryId).FirstOrDefault();
            var meals = FlowMeals(flow).Select(m => PriceMeal(store, move, category, m)).ToList();
            if (meals.Count > 0)
                flow["mealAllowances"] = JArray.FromObject(meals);
            c.Lines = (flow["expenses"] as JArray ?? new JArray()).Select(x =>
            {
                var amount = (decimal?)x["amount"] ?? 0;
                return new ClaimLine
                {
                    ExpenseId = store.NextId(),
                    Name = Words((string)x["type"]),
                    ExpenseSubTypeId = first?.ExpenseSubTypeId ?? 0,
                    ExpenseSubTypeName = Words((string)x["type"]),
                    FundingEnvelope = first?.FundingEnvelope ?? FundingEnvelopeType.Core,
                    Amount = amount,
                    TransactionDate = Finance.Date((string)(x["date"] ?? x["start"])),
                    Comment = (string)x["description"],
                    IsValid = amount > 0,
                    Receipts = (x["receipts"] as JArray ?? new JArray()).Where(r => (int?)r["receiptId"] > 0)
                        .Select(r => ReceiptFor(store, move.Move.MoveId, (int)r["receiptId"], (string)r["fileName"])).ToList()
                };
            }).ToList();
            // A grant of a fixed amount (the movement grant) comes as the amount of the flow's details.
            var grant = (decimal?)(flow["details"] as JObject)?["amount"] ?? 0;
            if (grant > 0)
                c.Lines.Add(new ClaimLine
                {
                    ExpenseId = store.NextId(),
                    Name = first?.Name ?? category?.Name,
                    ExpenseSubTypeId = first?.ExpenseSubTypeId ?? 0,
                    ExpenseSubTypeName = first?.Name ?? category?.Name,
                    FundingEnvelope = first?.FundingEnvelope ?? FundingEnvelopeType.Core,
                    Amount = grant,
                    IsValid = true
                });
            c.Name = (string)flow["name"] ?? c.Draft.ClaimName ?? category?.Name;
            c.Draft.UserFlowStateJson = flow.ToString(Formatting.None);
            return MealTotal(meals);
        }

        /// <summary>
        /// Lines from the move's expenses on the claim; returns the meal allowances and, when
        /// claimed, the mileage.
        /// </summary>
        static decimal FromForm(Store store, MoveRecord move, ExpenseCategorySeed category, ClaimRecord c)
        {
            var m = c.Model;
            var moveId = move.Move.MoveId;
            c.Lines = store.ForMove<ExpenseModel>(moveId).Where(e => e.ClaimId == c.ClaimId).Select(e => new ClaimLine
            {
                ExpenseId = e.ExpenseId,
                Name = e.Name,
                ExpenseSubTypeId = e.ExpenseSubTypeId,
                ExpenseSubTypeName = e.ExpenseSubTypeName,
                MerchantName = e.MerchantName,
                FundingEnvelope = Finance.SubType(store, e.ExpenseSubTypeId).FundingEnvelope,
                Amount = e.Amount,
                TransactionDate = e.TransactionDate,
                Comment = e.Description,
                IsValid = e.IsValid,
                Receipts = e.ReceiptId == null ? new List<ReceiptOut>() : new List<ReceiptOut> { ReceiptFor(store, moveId, e.ReceiptId.Value, null) }
            }).ToList();
            m.Expenses = c.Lines.Select(l => new ClaimExpenseModel
            {
                ExpenseId = l.ExpenseId,
                Name = l.Name,
                ExpenseSubTypeId = l.ExpenseSubTypeId,
                ExpenseSubTypeName = l.ExpenseSubTypeName,
                MerchantName = l.MerchantName,
                FundingEnvelope = l.FundingEnvelope,
                Amount = l.Amount,
                RequestedAmount = l.Amount,
                IsValid = l.IsValid,
                TransactionDate = l.TransactionDate
            }).ToList();
            m.MealAllowances = (m.MealAllowances ?? new List<ClaimMealAllowancesModel>()).Select(x => PriceMeal(store, move, category, x)).ToList();
            var allowances = MealTotal(m.MealAllowances);
            if (m.IsMileageClaimed)
            {
                var mode = Finance.Value(m.DynamicFields, ModeOfTravelField(store, category));
                m.PMVTravelAllowances = Pmv(store, move, category, mode, m.PMVTravelAllowances);
                m.CommercialTravelAllowances = Commercial(store, move, m.CommercialTravelAllowances);
                allowances += m.PMVTravelAllowances.Vehicles.Count > 0 ? m.PMVTravelAllowances.MileageTotal : m.CommercialTravelAllowances.MileageTotal;
            }
            c.Name = string.IsNullOrWhiteSpace(m.Name) ? category?.Name : m.Name;
            return allowances;
        }

        static int? ModeOfTravelField(Store store, ExpenseCategorySeed category) =>
            Finance.Fields(store, category?.ClaimFields).FirstOrDefault(f => f.FieldName == "ModeOfTravel")?.FieldId;

        static void AddComment(ClaimRecord c, string author, string text)
        {
            if (!string.IsNullOrWhiteSpace(text))
                c.History.Add(new FinanceCommentsModel { Author = author, CreatedDate = DateTimeOffset.UtcNow, Comments = text.Trim() });
        }

        // ---- the claim form ----

        /// <summary>
        /// Takes the claim form into the record: a known category, a name of at most 255
        /// characters, the end date not before the start date, expenses of the claim's category
        /// that are drafts or already on it (a line without an expense id becomes a new expense
        /// of the move); expenses taken off go back to draft. A comment joins the history.
        /// </summary>
        static void Apply(Store store, MoveRecord move, ClaimRecord c, ClaimModel m)
        {
            var moveId = move.Move.MoveId;
            var category = Finance.Category(store, m.ExpenseCategoryId);
            if (category == null)
                Api.Fail(400, "Select a claim category.");
            if (m.Name?.Length > 255)
                Api.Fail(400, "The claim name must be at most 255 characters.");
            m.DynamicFields = Finance.Normalize(store, m.DynamicFields);
            CheckDates(store, category, m.DynamicFields);
            var expenses = store.ForMove<ExpenseModel>(moveId);
            var kept = new List<ExpenseModel>();
            foreach (var line in m.Expenses ?? new List<ClaimExpenseModel>())
            {
                if (line.ExpenseId == null || line.ExpenseId == 0)
                {
                    var subType = Finance.SubType(store, line.ExpenseSubTypeId);
                    if (subType == null || subType.ExpenseCategoryId != category.ExpenseCategoryId)
                        Api.Fail(400, "Select an expense type of the claim's category.");
                    if (line.Amount <= 0)
                        Api.Fail(400, "The amount of each expense must be greater than zero.");
                    kept.Add(new ExpenseModel
                    {
                        Name = string.IsNullOrWhiteSpace(line.Name) ? subType.Name : line.Name,
                        ExpenseCategoryId = category.ExpenseCategoryId,
                        ExpenseCategoryName = category.Name,
                        ExpenseSubTypeId = subType.ExpenseSubTypeId,
                        ExpenseSubTypeName = subType.Name,
                        MerchantName = line.MerchantName,
                        Amount = line.Amount,
                        TransactionDate = line.TransactionDate ?? DateTimeOffset.UtcNow,
                        Status = ExpenseStatus.Draft,
                        IsValid = !subType.IsReceiptRequired,
                        DynamicFields = new List<DynamicFieldValue>()
                    });
                    continue;
                }
                var e = expenses.FirstOrDefault(x => x.ExpenseId == line.ExpenseId);
                if (e == null)
                    Api.Fail(400, "An expense of the claim was not found.");
                if (e.ExpenseCategoryId != category.ExpenseCategoryId)
                    Api.Fail(400, "Each expense must be of the claim's category.");
                if (e.ClaimId != null && e.ClaimId != c.ClaimId)
                    Api.Fail(400, "An expense is already on another claim.");
                if (!kept.Contains(e))
                    kept.Add(e);
            }
            foreach (var e in expenses.Where(e => e.ClaimId == c.ClaimId && !kept.Contains(e)))
            {
                e.ClaimId = null;
                e.Status = ExpenseStatus.Draft;
            }
            foreach (var e in kept)
            {
                if (e.ExpenseId == 0)
                {
                    e.ExpenseId = store.NextId();
                    expenses.Add(e);
                }
                e.ClaimId = c.ClaimId;
                e.Status = OnClaim(c);
            }
            c.ExpenseCategoryId = category.ExpenseCategoryId;
            AddComment(c, Finance.Member(move), m.Comment);
            m.Comment = null;
            m.Comments = c.History;
            c.Model = m;
            Recompute(store, move, c);
        }

        static void CheckDates(Store store, ExpenseCategorySeed category, List<DynamicFieldValue> values)
        {
            var fields = Finance.Fields(store, category.ClaimFields);
            var start = Finance.Date(Finance.Value(values, fields.FirstOrDefault(f => f.FieldName == "StartDate")?.FieldId));
            var end = Finance.Date(Finance.Value(values, fields.FirstOrDefault(f => f.FieldName == "EndDate")?.FieldId));
            if (start != null && end != null && end.Value.Date < start.Value.Date)
                Api.Fail(400, "The end date must not be before the start date.");
        }

        /// <summary>
        /// Creates (a draft) or changes (a draft or returned claim) from the claim form, and
        /// submits it when asked.
        /// </summary>
        static async Task<IResult> Save(int moveId, HttpContext ctx, Store store, bool create, bool submit)
        {
            var m = await Api.Read<ClaimModel>(ctx);
            var (move, list) = Of(ctx, store, moveId);
            lock (store)
            {
                var c = create ? new ClaimRecord { ClaimId = store.NextId(), Status = ClaimStatus.Draft, CreatedDate = DateTimeOffset.UtcNow } : Find(list, m.ClaimId);
                if (!Editable(c))
                    Api.Fail(400, "Only a draft or returned claim can be changed.");
                return Finance.Undoable(store, moveId, create ? null : c, () =>
                {
                    // A draft begun in the claim flow and then changed on the claim form is the form's from now on.
                    c.Draft = null;
                    Apply(store, move, c, m);
                    if (submit)
                        Submit(store, move, c);
                    if (create)
                        list.Add(c);
                    return Api.Json(c.Model);
                });
            }
        }

        /// <summary>
        /// Submits a stored claim; the claim form sent with it is taken first.
        /// </summary>
        static async Task<IResult> SubmitStored(int moveId, int claimId, HttpContext ctx, Store store)
        {
            var m = await Api.Read<ClaimModel>(ctx, true);
            var (move, list) = Of(ctx, store, moveId);
            lock (store)
            {
                var c = Find(list, claimId);
                if (!Editable(c))
                    Api.Fail(400, "This claim has already been submitted.");
                return Finance.Undoable(store, moveId, c, () =>
                {
                    if (c.Draft == null && m != null)
                    {
                        m.ClaimId = claimId;
                        Apply(store, move, c, m);
                    }
                    Submit(store, move, c);
                    return Results.Ok();
                });
            }
        }

        /// <summary>
        /// What a submitted claim needs: a draft or returned claim, a benefit paid once a move
        /// not claimed already, something to pay (an expense, an allowance or, in the claim flow,
        /// a vehicle driven), every expense complete and every required field filled.
        /// </summary>
        static void Submit(Store store, MoveRecord move, ClaimRecord c)
        {
            if (!Editable(c))
                Api.Fail(400, "This claim has already been submitted.");
            var category = Finance.Category(store, c.ExpenseCategoryId);
            var moveId = move.Move.MoveId;
            if (category.OncePerMove && Reimbursed(store, moveId, category.ExpenseCategoryId, c))
                Api.Fail(400, "This benefit has already been claimed for the move.");
            var vehicles = c.Draft != null && (Flow(c.Draft.UserFlowStateJson)["pmvs"] as JArray)?.Count > 0;
            if (c.Amount <= 0 && !vehicles)
                Api.Fail(400, "Add an expense or an allowance before submitting the claim.");
            if (c.Lines.Any(l => !l.IsValid))
                Api.Fail(400, "Complete each expense (amount, receipt or lost-receipt note, required fields) before submitting the claim.");
            if (c.Model != null)
            {
                var missing = Finance.MissingRequired(Finance.Fields(store, category.ClaimFields), c.Model.DynamicFields);
                if (missing != null)
                    Api.Fail(400, missing);
            }
            var details = c.Draft == null ? null : Flow(c.Draft.UserFlowStateJson)["details"];
            var start = Finance.Date((string)details?["start"]);
            var end = Finance.Date((string)details?["end"]);
            if (start != null && end != null && end.Value.Date < start.Value.Date)
                Api.Fail(400, "The end date must not be before the start date.");

            c.Status = ClaimStatus.Submitted;
            c.SubmittedDate = DateTimeOffset.UtcNow;
            c.EligibleAmount = null;
            if (c.Draft != null)
                AddComment(c, Finance.Member(move), (string)Flow(c.Draft.UserFlowStateJson)["comment"]);
            foreach (var e in store.ForMove<ExpenseModel>(moveId).Where(e => e.ClaimId == c.ClaimId))
                e.Status = ExpenseStatus.Submitted;
            Recompute(store, move, c);
            Dashboard.Notify(store, moveId, "Claim submitted", $"Your claim {c.Name} of {c.Amount:0.00} $ was sent to the relocation office.");
        }

        static bool Reimbursed(Store store, int moveId, int categoryId, ClaimRecord except) =>
            store.ForMove<ClaimListModel>(moveId).Any(x => x != except && x.ExpenseCategoryId == categoryId && x.Status != ClaimStatus.Draft && x.Status != ClaimStatus.Rejected && x.Status != ClaimStatus.Unsuccessful);

        /// <summary>
        /// Which travel allowances the mode of travel saved on a claim form takes: (commercial,
        /// PMV); neither for a claim not stored, made in the claim flow or without a mode.
        /// </summary>
        static (bool, bool) TravelDeductions(Store store, List<ClaimListModel> list, int claimId)
        {
            var c = list.OfType<ClaimRecord>().FirstOrDefault(x => x.ClaimId == claimId);
            var mode = c?.Model == null ? null : Finance.Value(c.Model.DynamicFields, ModeOfTravelField(store, Finance.Category(store, c.ExpenseCategoryId)));
            var kind = mode == null ? null : Finance.Policy(store).ModesOfTravel.GetValueOrDefault(mode);
            return (kind == "Commercial", kind == "PMV");
        }

        /// <summary>
        /// The category's settings; with ?claimId=, for that claim.
        /// </summary>
        static IResult Settings(int moveId, int categoryId, HttpContext ctx, Store store)
        {
            var (move, list) = Of(ctx, store, moveId);
            var category = Finance.KnownCategory(store, categoryId);
            var fields = Finance.Fields(store, category.ClaimFields);
            int? Field(string name) => fields.FirstOrDefault(f => f.FieldName == name)?.FieldId;
            int.TryParse(ctx.Request.Query["claimId"], out var claimId);
            bool reimbursed, commercial, pmv;
            lock (store)
            {
                reimbursed = category.OncePerMove && Reimbursed(store, moveId, categoryId, null);
                (commercial, pmv) = TravelDeductions(store, list, claimId);
            }
            return Api.Json(new ClaimCategorySettings
            {
                ClaimId = claimId,
                ShowCommercialTravelAllowances = commercial,
                ShowPMVTravelAllowances = pmv,
                ToolTipMessage = fields.FirstOrDefault(f => f.FieldName == "ModeOfTravel")?.Tooltip,
                ShowTravelStopData = Field("PartDeparting") != null && Field("PartDeparted") != null,
                PartDepartingDynamicFieldId = Field("PartDeparting"),
                PartDepartedDynamicFieldId = Field("PartDeparted"),
                MealAllowancesStartDateDynamicFieldId = Field("StartDate"),
                MealAllowancesEndDateDynamicFieldId = Field("EndDate"),
                ModeOfTravelDynamicFieldId = Field("ModeOfTravel"),
                ShowAllowances = Field("StartDate") != null && Field("EndDate") != null,
                IsFixedExpenses = false,
                FixedExpenses = new List<ClaimExpenseModel>(),
                IsValid = !reimbursed,
                ValidationMessage = reimbursed ? "This benefit has already been claimed for the move." : null
            });
        }

        /// <summary>
        /// The member acknowledges the office's review: the claim is reconciled and sent back.
        /// </summary>
        static IResult Acknowledge(int moveId, int claimId, HttpContext ctx, Store store)
        {
            var (move, list) = Of(ctx, store, moveId);
            lock (store)
            {
                var c = Find(list, claimId);
                if (c.Status != ClaimStatus.Reconciled)
                {
                    if (c.Status != ClaimStatus.Reviewed && c.Status != ClaimStatus.Approved && c.Status != ClaimStatus.PartiallyApproved)
                        Api.Fail(400, "Only a claim the office has reviewed can be acknowledged.");
                    c.Status = ClaimStatus.Reconciled;
                    AddComment(c, Finance.Member(move), "Review acknowledged.");
                    Recompute(store, move, c);
                }
                return Api.Json(Out(store, c));
            }
        }

        /// <summary>
        /// Deletes a claim the office has not processed; its expenses go back to draft.
        /// </summary>
        static IResult Delete(int moveId, int claimId, HttpContext ctx, Store store)
        {
            var (move, list) = Of(ctx, store, moveId);
            lock (store)
            {
                var c = Find(list, claimId);
                if (c.Status != ClaimStatus.Draft && c.Status != ClaimStatus.Submitted && c.Status != ClaimStatus.Returned && c.Status != ClaimStatus.Rejected)
                    Api.Fail(400, "A claim the office has processed cannot be deleted.");
                foreach (var e in store.ForMove<ExpenseModel>(moveId).Where(e => e.ClaimId == claimId))
                {
                    e.ClaimId = null;
                    e.Status = ExpenseStatus.Draft;
                }
                list.Remove(c);
                return Results.Ok();
            }
        }

        // ---- the claim flow ----

        /// <summary>
        /// A new claim-flow draft of a known category; saved as submitted, it is submitted.
        /// </summary>
        static async Task<IResult> CreateDraft(int moveId, HttpContext ctx, Store store)
        {
            var d = await Api.Read<ClaimDraft>(ctx);
            var (move, list) = Of(ctx, store, moveId);
            lock (store)
            {
                if (Finance.Category(store, d.ClaimCategory) == null)
                    Api.Fail(400, "Select a claim category.");
                Flow(d.UserFlowStateJson);
                var c = new ClaimRecord { ClaimId = store.NextId(), Status = ClaimStatus.Draft, CreatedDate = DateTimeOffset.UtcNow, ExpenseCategoryId = d.ClaimCategory, Draft = d };
                d.CreatedDate = d.ModifiedDate = DateTime.UtcNow;
                var submit = d.Status == (int)ClaimStatus.Submitted;
                Recompute(store, move, c);
                if (submit)
                    Submit(store, move, c);
                list.Add(c);
                return Api.Json(d);
            }
        }

        /// <summary>
        /// Saves a draft of the claim flow (its category may change while it is a draft); saved
        /// with the submitted status, it is submitted.
        /// </summary>
        static async Task<IResult> UpdateDraft(int moveId, HttpContext ctx, Store store)
        {
            var d = await Api.Read<ClaimDraft>(ctx);
            var (move, list) = Of(ctx, store, moveId);
            lock (store)
            {
                var c = Find(list, d.Id);
                var old = DraftOf(c);
                if (c.Status != ClaimStatus.Draft)
                    Api.Fail(400, "This claim has already been submitted.");
                if (Finance.Category(store, d.ClaimCategory) == null)
                    Api.Fail(400, "Select a claim category.");
                Flow(d.UserFlowStateJson);
                return Finance.Undoable(store, moveId, c, () =>
                {
                    d.CreatedDate = old.CreatedDate;
                    d.ModifiedDate = DateTime.UtcNow;
                    c.ExpenseCategoryId = d.ClaimCategory;
                    c.Draft = d;
                    var submit = d.Status == (int)ClaimStatus.Submitted;
                    d.Status = (int)ClaimStatus.Draft;
                    Recompute(store, move, c);
                    if (submit)
                        Submit(store, move, c);
                    return Api.Json(d);
                });
            }
        }

        /// <summary>
        /// A rejected or returned claim of the claim flow goes back to draft to be changed and
        /// submitted again; the office's decision is cleared.
        /// </summary>
        static IResult Unsubmit(int moveId, int claimId, HttpContext ctx, Store store)
        {
            var (move, list) = Of(ctx, store, moveId);
            lock (store)
            {
                var c = Find(list, claimId);
                var d = DraftOf(c);
                if (c.Status != ClaimStatus.Rejected && c.Status != ClaimStatus.Returned)
                    Api.Fail(400, "Only a rejected or returned claim can be changed and submitted again.");
                c.Status = ClaimStatus.Draft;
                c.SubmittedDate = null;
                c.ReviewedDate = null;
                c.EligibleAmount = null;
                c.AllowancesEligible = 0;
                Recompute(store, move, c);
                return Api.Json(d);
            }
        }

        // ---- the office ----

        /// <summary>
        /// The office reviews a submitted claim: returned to the member (its expenses are edited
        /// again), rejected, found unsuccessful (nothing is eligible and it is not taken back),
        /// or assessed line by line (eligible amounts default to the amounts asked; approved
        /// becomes partially approved when a line gets less). A reconciled claim is paid.
        /// </summary>
        static async Task<IResult> Assess(int moveId, int claimId, HttpContext ctx, Store store)
        {
            var decision = await Api.Read<ClaimDecision>(ctx);
            var move = Api.Found(store.Moves.FirstOrDefault(m => m.Move.MoveId == moveId), "The move was not found.");
            lock (store)
            {
                var c = Find(store.ForMove<ClaimListModel>(moveId), claimId);
                var status = decision.Status;
                if (status == ClaimStatus.Paid)
                    return Pay(store, move, c);
                if (c.Status != ClaimStatus.Submitted)
                    Api.Fail(400, "Only a submitted claim can be reviewed.");
                if (status == ClaimStatus.Draft || status == ClaimStatus.Submitted || status == ClaimStatus.Reconciled)
                    Api.Fail(400, "The review must approve, partly approve, reject, return, find unsuccessful or mark the claim reviewed.");
                c.ProcessedBy = string.IsNullOrWhiteSpace(decision.ProcessedBy) ? Office : decision.ProcessedBy;
                c.ReviewedDate = DateTimeOffset.UtcNow;
                AddComment(c, c.ProcessedBy, decision.Comment);
                if (status == ClaimStatus.Returned)
                {
                    c.Status = ClaimStatus.Returned;
                    foreach (var e in store.ForMove<ExpenseModel>(moveId).Where(e => e.ClaimId == claimId))
                        e.Status = OnClaim(c);
                    Recompute(store, move, c);
                    Dashboard.Notify(store, moveId, "Claim returned", $"Your claim {c.Name} was returned to you for changes.");
                    return Api.Json(Out(store, c));
                }
                var refused = status == ClaimStatus.Rejected || status == ClaimStatus.Unsuccessful;
                foreach (var line in c.Lines)
                {
                    var d = decision.Expenses?.FirstOrDefault(x => x.ExpenseId == line.ExpenseId);
                    line.EligibleAmount = refused ? 0 : Math.Clamp(d?.EligibleAmount ?? line.Amount, 0, line.Amount);
                    line.ExpenseStatus = line.EligibleAmount == 0 ? 5 : line.EligibleAmount == line.Amount ? 4 : 6;
                    line.Comment = d?.Comment ?? line.Comment;
                }
                c.AllowancesEligible = refused ? 0 : c.AllowancesAmount ?? 0;
                c.EligibleAmount = Finance.Round(c.Lines.Sum(l => l.EligibleAmount) + c.AllowancesEligible);
                if (status == ClaimStatus.Approved || status == ClaimStatus.PartiallyApproved)
                    status = c.EligibleAmount == 0 ? ClaimStatus.Rejected : c.Lines.Any(l => l.ExpenseStatus != 4) ? ClaimStatus.PartiallyApproved : ClaimStatus.Approved;
                c.Status = status;
                Dashboard.Notify(store, moveId, "Claim reviewed", $"Your claim {c.Name} was reviewed: {c.Status}, {c.EligibleAmount:0.00} $ eligible.");
                return Api.Json(Out(store, c));
            }
        }

        /// <summary>
        /// The office pays a reconciled claim what is eligible.
        /// </summary>
        static IResult Pay(Store store, MoveRecord move, ClaimRecord c)
        {
            if (c.Status != ClaimStatus.Reconciled || !(c.EligibleAmount > 0))
                Api.Fail(400, "Only a reconciled claim with an eligible amount can be paid.");
            c.Status = ClaimStatus.Paid;
            Recompute(store, move, c);
            Finance.Paid(store, move.Move.MoveId, "Claim", c.Name, c.ExpenseCategoryName, c.SubmittedDate.Value, c.Amount, c.EligibleAmount);
            Dashboard.Notify(store, move.Move.MoveId, "Claim paid", $"Your claim {c.Name} was paid: {c.EligibleAmount:0.00} $.");
            return Api.Json(Out(store, c));
        }

        // ---- expenses of the move on claims (Expenses routes) ----

        /// <summary>
        /// Puts a new expense on a draft or returned claim of its category (ExpenseChanged then
        /// updates the claim).
        /// </summary>
        public static void AddExpense(Store store, int moveId, int claimId, ExpenseModel e)
        {
            var c = Find(store.ForMove<ClaimListModel>(moveId), claimId);
            if (c.Model == null || !Editable(c))
                Api.Fail(400, "The expense can only go onto a draft or returned claim.");
            if (c.ExpenseCategoryId != e.ExpenseCategoryId)
                Api.Fail(400, "Each expense must be of the claim's category.");
            e.ClaimId = claimId;
            e.Status = OnClaim(c);
        }

        public static void ExpenseChanged(Store store, int moveId, ExpenseModel e)
        {
            var c = store.ForMove<ClaimListModel>(moveId).OfType<ClaimRecord>().FirstOrDefault(x => x.ClaimId == e.ClaimId);
            if (c != null)
                Recompute(store, store.Moves.First(m => m.Move.MoveId == moveId), c);
        }

        public static void RemoveExpense(Store store, int moveId, ExpenseModel e)
        {
            var claimId = e.ClaimId;
            e.ClaimId = null;
            e.Status = ExpenseStatus.Draft;
            var c = store.ForMove<ClaimListModel>(moveId).OfType<ClaimRecord>().FirstOrDefault(x => x.ClaimId == claimId);
            if (c != null)
                Recompute(store, store.Moves.First(m => m.Move.MoveId == moveId), c);
        }

        /// <summary>
        /// The amounts the move has claimed by expense sub-type: the lines and allowances of
        /// every claim past draft and not rejected, at their eligible amount once reviewed (meal
        /// allowances count under the category's sub-type that needs no receipt, mileage under
        /// its first).
        /// </summary>
        public static List<(ClaimRecord Claim, int SubTypeId, FundingEnvelopeType Envelope, decimal Amount)> Claimed(Store store, int moveId)
        {
            var result = new List<(ClaimRecord, int, FundingEnvelopeType, decimal)>();
            foreach (var c in store.ForMove<ClaimListModel>(moveId).OfType<ClaimRecord>().Where(c => c.Status != ClaimStatus.Draft && c.Status != ClaimStatus.Rejected))
            {
                var reviewed = c.EligibleAmount != null;
                foreach (var l in c.Lines)
                    result.Add((c, l.ExpenseSubTypeId, l.FundingEnvelope, reviewed ? l.EligibleAmount : l.Amount));
                var subTypes = Finance.SubTypes(store, c.ExpenseCategoryId);
                var first = subTypes.FirstOrDefault();
                var perDiem = subTypes.FirstOrDefault(s => !s.IsReceiptRequired) ?? first;
                var paid = !reviewed || c.AllowancesEligible != 0;
                var meals = paid ? c.MealsAmount : 0;
                var mileage = paid ? (c.AllowancesAmount ?? 0) - c.MealsAmount : 0;
                if (meals != 0)
                    result.Add((c, perDiem?.ExpenseSubTypeId ?? 0, perDiem?.FundingEnvelope ?? FundingEnvelopeType.Core, meals));
                if (mileage != 0)
                    result.Add((c, first?.ExpenseSubTypeId ?? 0, first?.FundingEnvelope ?? FundingEnvelopeType.Core, mileage));
            }
            return result;
        }

        // ---- calculations ----

        static decimal DrivenKm(Store store, MoveRecord move)
        {
            Locality City(string name, string province) => store.Content.Places.Localities.FirstOrDefault(l => l.Name == name && l.Province == province);
            var from = City(move.Move.OriginCity, move.Move.OriginProvince);
            var to = City(move.Move.DestinationCity, move.Move.DestinationProvince);
            return from == null || to == null ? 0 : Math.Round((decimal)Places.Km(from.Lat, from.Lng, to.Lat, to.Lng));
        }

        static string OriginProvince(MoveRecord move) => move.Profile?.MoveDetails?.OriginProvince ?? move.Move.OriginProvince;

        static string DestinationProvince(MoveRecord move) => move.Profile?.MoveDetails?.DestinationProvince ?? move.Move.DestinationProvince;

        /// <summary>
        /// The daily rate of one meal in a zone: the rate table's for a zone in it, the member's
        /// own (not below zero) for a zone outside the tables, none without a zone.
        /// </summary>
        static decimal MealRateOf(Store store, string zone, Func<MealRate, decimal> meal, decimal sent, out bool outside)
        {
            outside = false;
            if (string.IsNullOrEmpty(zone))
                return 0;
            var rate = Finance.MealRateIn(store, zone);
            outside = rate == null;
            return rate == null ? Math.Max(sent, 0) : meal(rate);
        }

        /// <summary>
        /// Prices one day: each meal at its zone's rate for each person fed (member, spouse,
        /// dependants up to those of the move); the category's incidental or miscellaneous daily
        /// amount for a day the member travels.
        /// </summary>
        public static ClaimMealAllowancesModel PriceMeal(Store store, MoveRecord move, ExpenseCategorySeed category, ClaimMealAllowancesModel row)
        {
            var family = move.Profile?.FamilyDetails;
            var dependants = family?.Dependents?.Count(d => d.Person?.IsRelocating != false) ?? 0;
            var spouse = family?.Spouse != null && family.Spouse.IsRelocating != false;
            row.MaxNumberOfDepentants = dependants;
            row.NumberOfDepentantsDisabled = dependants == 0;
            row.IsSpouseDisabled = !spouse;
            row.IsMemberDisabled = false;
            row.NumberOfDepentants = Math.Clamp(row.NumberOfDepentants, 0, dependants);
            row.IsSpouse = row.IsSpouse && spouse;
            row.BreakfastRate = MealRateOf(store, row.BreakfastMealZoneId, r => r.Breakfast, row.BreakfastRate, out var ib);
            row.LunchRate = MealRateOf(store, row.LunchMealZoneId, r => r.Lunch, row.LunchRate, out var il);
            row.DinnerRate = MealRateOf(store, row.DinnerMealZoneId, r => r.Dinner, row.DinnerRate, out var id);
            row.IsIntBreakfast = ib;
            row.IsIntLunch = il;
            row.IsIntDinner = id;
            var persons = (row.IsMember ? 1 : 0) + (row.IsSpouse ? 1 : 0) + row.NumberOfDepentants;
            row.ShowMealAmount = true;
            row.MealAmount = Finance.Round((row.BreakfastRate + row.LunchRate + row.DinnerRate) * persons);
            row.ShowIncidentalAmount = category?.Allowance == "Incidentals";
            row.ShowMiscellaneousAmount = category?.Allowance == "Miscellaneous";
            if (string.IsNullOrEmpty(row.IncidentalAmountZoneId))
                row.IncidentalAmountZoneId = row.BreakfastMealZoneId ?? "";
            if (string.IsNullOrEmpty(row.MiscellaneousAmountZoneId))
                row.MiscellaneousAmountZoneId = row.BreakfastMealZoneId ?? "";
            var incidentals = MealRateOf(store, row.IncidentalAmountZoneId, r => r.Incidentals, row.IncidentalAmount, out _);
            var miscellaneous = MealRateOf(store, row.MiscellaneousAmountZoneId, r => r.Miscellaneous, row.MiscellaneousAmount, out _);
            row.IncidentalAmount = row.ShowIncidentalAmount && row.IsMember ? incidentals : 0;
            row.MiscellaneousAmount = row.ShowMiscellaneousAmount && row.IsMember ? miscellaneous : 0;
            row.ExpenseCategoryID = category?.ExpenseCategoryId ?? 0;
            return row;
        }

        /// <summary>
        /// One priced row a day from the start to the end date: the day's row as sent, else the
        /// member alone with every meal in the destination province.
        /// </summary>
        static async Task<IResult> CalculateMeal(int moveId, HttpContext ctx, Store store)
        {
            var req = await Api.Read<CalculateMealAllowances>(ctx);
            var move = Moves.Owned(ctx, store, moveId);
            var category = Finance.KnownCategory(store, req.ExpenseCategoryId);
            var first = req.StartDate.Date;
            var last = req.EndDate.Date;
            if (last < first)
                Api.Fail(400, "The end date must not be before the start date.");
            if ((last - first).TotalDays > 366)
                Api.Fail(400, "Meal allowances are calculated for at most one year.");
            var zone = DestinationProvince(move);
            var rows = new List<ClaimMealAllowancesModel>();
            for (var day = first; day <= last; day = day.AddDays(1))
            {
                var row = req.MealAllowances?.FirstOrDefault(r => r.Date.Date == day)
                    ?? new ClaimMealAllowancesModel { IsMember = true, BreakfastMealZoneId = zone, LunchMealZoneId = zone, DinnerMealZoneId = zone };
                row.Date = day;
                rows.Add(PriceMeal(store, move, category, row));
            }
            return Api.Json(rows);
        }

        static decimal KilometricRate(Store store, string province, decimal sent, out string warning)
        {
            warning = null;
            if (string.IsNullOrEmpty(province))
            {
                warning = "Select the province or territory where the vehicle is registered.";
                return 0;
            }
            if (province.StartsWith("_"))
            {
                if (sent <= 0)
                    warning = "Enter the kilometric rate that applies where the vehicle is registered.";
                return Math.Max(sent, 0);
            }
            if (!Finance.Policy(store).KilometricRates.TryGetValue(province, out var rate))
                Api.Fail(400, "The province of vehicle registration is not known.");
            return rate;
        }

        /// <summary>
        /// Mileage to a commercial carrier: the distance at the kilometric rate of the province of
        /// registration when driven (PMV), nothing otherwise.
        /// </summary>
        static ClaimCommercialTravelAllowances Commercial(Store store, MoveRecord move, ClaimCommercialTravelAllowances m)
        {
            m ??= new ClaimCommercialTravelAllowances { TransportToCommercialCarrier = TransportToCommercialCarrierType.PMV, ProvinceOfVehicleRegistrationId = OriginProvince(move) };
            if (m.DistanceToCommercialCarrier < 0)
                Api.Fail(400, "The distance cannot be negative.");
            m.WarningMessage = null;
            if (m.TransportToCommercialCarrier == TransportToCommercialCarrierType.PMV)
            {
                m.MileageRate = KilometricRate(store, m.ProvinceOfVehicleRegistrationId, m.MileageRate, out var warning);
                m.WarningMessage = warning;
                m.MileageTotal = Finance.Round(m.DistanceToCommercialCarrier * m.MileageRate);
            }
            else
            {
                m.MileageRate = 0;
                m.MileageTotal = 0;
            }
            return m;
        }

        static async Task<IResult> CalculateCommercial(int moveId, HttpContext ctx, Store store)
        {
            var req = await Api.Read<CalculateCommercialTravelAllowances>(ctx);
            var move = Moves.Owned(ctx, store, moveId);
            Finance.KnownCategory(store, req.ExpenseCategoryId);
            return Api.Json(Commercial(store, move, req.CommercialTravelAllowances));
        }

        static List<DictionaryItem> RegistrationProvinces(HttpContext ctx, Store store) =>
            (store.Dictionaries.GetValueOrDefault("provinces/CAN") ?? new List<SeedItem>()).Concat(Finance.Policy(store).OtherRegistrations)
                .Select(p => new DictionaryItem { Id = p.Id, Title = p.TitleIn(Api.IsFrench(ctx)) }).ToList();

        /// <summary>
        /// Mileage of private vehicles: each vehicle drives the total distance (and, where the
        /// category pays it, its distance on site) at the kilometric rate of its province of
        /// registration times the share of its type. Without vehicles sent, a PMV mode of travel
        /// starts with the member's car registered in the origin province.
        /// </summary>
        static ClaimPMVTravelAllowances Pmv(Store store, MoveRecord move, ExpenseCategorySeed category, string mode, ClaimPMVTravelAllowances p, HttpContext ctx = null)
        {
            var policy = Finance.Policy(store);
            if (p == null || p.Vehicles == null)
            {
                p ??= new ClaimPMVTravelAllowances();
                p.Vehicles = new List<ClaimPMVTravelVehicle>();
                if (mode != null && policy.ModesOfTravel.GetValueOrDefault(mode) == "PMV")
                    p.Vehicles.Add(new ClaimPMVTravelVehicle { VehicleType = policy.VehicleRateFactors.Keys.First(), ProvinceOfVehicleRegistrationId = OriginProvince(move) });
            }
            if (p.TotalTravelDistance < 0 || p.Vehicles.Any(v => v.OnSiteDistance < 0))
                Api.Fail(400, "The distance cannot be negative.");
            // Not yet known, the distance driven is the straight line from the origin city to the destination city.
            if (p.TotalTravelDistance == 0)
                p.TotalTravelDistance = DrivenKm(store, move);
            if (p.Vehicles.GroupBy(v => v.VehicleType).Any(g => g.Count() > 1))
                Api.Fail(400, "Each type of vehicle can be claimed once.");
            var types = store.Dictionaries.GetValueOrDefault("vehicletypes") ?? new List<SeedItem>();
            var provinces = ctx == null ? null : RegistrationProvinces(ctx, store);
            decimal total = 0;
            for (var i = 0; i < p.Vehicles.Count; i++)
            {
                var v = p.Vehicles[i];
                var share = policy.VehicleRateFactors.GetValueOrDefault(v.VehicleType ?? "", -1);
                if (share < 0)
                    Api.Fail(400, "Select the type of each vehicle.");
                v.Id = i + 1;
                v.IsVehicleTypeReadonly = i == 0;
                v.ShowDeleteButton = i > 0;
                v.ShowOnSiteDistance = category?.OnSiteDistance == true;
                if (!v.ShowOnSiteDistance)
                    v.OnSiteDistance = 0;
                v.AvailableProvinces = provinces ?? v.AvailableProvinces;
                v.MileageRate = v.ProvinceOfVehicleRegistrationId?.StartsWith("_") == true
                    ? KilometricRate(store, v.ProvinceOfVehicleRegistrationId, v.MileageRate, out _)
                    : Math.Round(KilometricRate(store, v.ProvinceOfVehicleRegistrationId, 0, out _) * share, 4);
                total += (p.TotalTravelDistance + v.OnSiteDistance) * v.MileageRate;
            }
            p.ShowTotalTravelDistance = true;
            p.DescriptionOfDistance = $"Distance driven from {move.Move.OriginCity}, {move.Move.OriginProvince} to {move.Move.DestinationCity}, {move.Move.DestinationProvince}";
            p.MileageTotal = Finance.Round(total);
            p.AvailableVehicleTypes = policy.VehicleRateFactors.Keys
                .Select(k => new DictionaryItem { Id = k, Title = types.FirstOrDefault(t => t.Id == k)?.TitleIn(ctx != null && Api.IsFrench(ctx)) ?? k }).ToList();
            p.ShowAddVehicleButton = p.Vehicles.Count > 0 && p.Vehicles.Count < policy.VehicleRateFactors.Count;
            return p;
        }

        static async Task<IResult> CalculatePmv(int moveId, HttpContext ctx, Store store)
        {
            var req = await Api.Read<CalculatePMVTravelAllowances>(ctx);
            var move = Moves.Owned(ctx, store, moveId);
            var category = Finance.KnownCategory(store, req.ExpenseCategoryId);
            return Api.Json(Pmv(store, move, category, req.ModeOfTravelId, req.PMVTravelAllowances, ctx));
        }

        /// <summary>
        /// The most the policy pays for a home expense: its fixed ceiling or its percent of the
        /// sale price, with the sales tax of the province; paid to the supplier by the office or
        /// to the member.
        /// </summary>
        static async Task<IResult> Ceiling(int moveId, HttpContext ctx, Store store)
        {
            var req = await Api.Read<ClaimCeillingRateInput>(ctx);
            Moves.Owned(ctx, store, moveId);
            var policy = Finance.Policy(store);
            var ceiling = Api.Found(policy.Ceilings.FirstOrDefault(x => string.Equals(x.SubType, req.SubType, StringComparison.OrdinalIgnoreCase)),
                "The policy sets no ceiling for this expense.");
            if (req.SalePrice < 0)
                Api.Fail(400, "The sale price cannot be negative.");
            var amount = Finance.Round(ceiling.Fixed + req.SalePrice * ceiling.Percent / 100);
            var tax = req.Province != null && policy.SalesTax.TryGetValue(req.Province, out var t) ? t : 0;
            var withTax = Finance.Round(amount * (1 + tax / 100));
            return Api.Json(new ClaimCeilling
            {
                CeilingRate = amount,
                CeilingRateWithTax = withTax,
                Rate1 = ceiling.Percent,
                Benefits = amount,
                GALVIFENPay = ceiling.OfficePays ? withTax : 0,
                MemberPay = ceiling.OfficePays ? 0 : withTax,
                IsGALVIFENPay = ceiling.OfficePays ? "Y" : "N"
            });
        }

        // ---- report ----

        /// <summary>
        /// The claim as a one-page PDF.
        /// </summary>
        static IResult Report(int moveId, int claimId, HttpContext ctx, Store store)
        {
            var (move, list) = Of(ctx, store, moveId);
            var lines = new List<string>();
            lock (store)
            {
                var c = Find(list, claimId);
                var ci = CultureInfo.InvariantCulture;
                lines.Add($"Claim {c.ClaimId}: {c.Name}");
                lines.Add($"Move {move.Move.MoveNumber} - {c.Payee}");
                lines.Add($"Category: {c.ExpenseCategoryName}");
                lines.Add($"Status: {c.Status}");
                lines.Add($"Created: {c.CreatedDate.ToString("yyyy-MM-dd", ci)}   Submitted: {c.SubmittedDate?.ToString("yyyy-MM-dd", ci) ?? "-"}");
                lines.Add("");
                foreach (var l in c.Lines)
                    lines.Add($"{l.TransactionDate?.ToString("yyyy-MM-dd", ci) ?? "          "}  {l.Name}: {l.Amount.ToString("0.00", ci)} $" + (c.EligibleAmount != null ? $" (eligible {l.EligibleAmount.ToString("0.00", ci)} $)" : ""));
                lines.Add($"Allowances: {(c.AllowancesAmount ?? 0).ToString("0.00", ci)} $");
                lines.Add($"Total asked: {c.Amount.ToString("0.00", ci)} $");
                if (c.EligibleAmount != null)
                    lines.Add($"Eligible: {c.EligibleAmount.Value.ToString("0.00", ci)} $ ({c.ProcessedBy})");
            }
            return Results.File(Pdf(lines), "application/pdf", $"ClaimReport-{claimId}.pdf");
        }

        static byte[] Pdf(IEnumerable<string> lines)
        {
            var text = new StringBuilder("BT /F1 11 Tf 50 800 Td 15 TL\n");
            foreach (var l in lines)
                text.Append('(').Append(l.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
            text.Append("ET");
            var latin = Encoding.Latin1;
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                $"<< /Length {latin.GetByteCount(text.ToString())} >>\nstream\n{text}\nendstream"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Length; i++)
            {
                offsets.Add(latin.GetByteCount(pdf.ToString()));
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            var xref = latin.GetByteCount(pdf.ToString());
            pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
            foreach (var o in offsets)
                pdf.Append($"{o:D10} 00000 n \n");
            pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return latin.GetBytes(pdf.ToString());
        }
    }
}
