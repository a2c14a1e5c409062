// Stand-in for the Freedom7 server: the move's advances (AdvanceService). An advance asks money
// ahead for one or more expense categories that the policy lets the member ask for, each within
// what remains of its estimate (budget estimates less what was claimed and advanced), with its
// fields, documents of the move and comments. It is saved as a draft, changed, submitted and
// deleted here; the office's decision is the stand-in route POST
// /_office/{moveId}/advances/{advanceId}/assess (approved, rejected, or not acknowledged: sent back
// with its comments and nothing given), and an approved advance is loaded on the relo card.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Freedom7Server
{
    /// <summary>
    /// A stored advance; the list fields (status, dates, amounts, first category) are kept in
    /// step with its categories. Decisions holds the office's amount and comment by category.
    /// </summary>
    public class AdvanceRecord : AdvanceListModel
    {
        public List<AdvanceExpenseCategoryModel> Categories = new List<AdvanceExpenseCategoryModel>();
        public List<FinanceCommentsModel> Comments = new List<FinanceCommentsModel>();
        public Dictionary<int, AdvanceCategoryReadonlyModel> Decisions = new Dictionary<int, AdvanceCategoryReadonlyModel>();
    }

    /// <summary>
    /// The office's decision on a submitted advance (stand-in route): approved amounts by
    /// category default to the amounts asked.
    /// </summary>
    public class AdvanceDecision
    {
        public AdvanceStatus Status;
        public string Comment;
        public List<AdvanceCategoryReadonlyModel> Categories = new List<AdvanceCategoryReadonlyModel>();
    }

    public static class Advances
    {
        public static void Map(WebApplication app, RouteGroupBuilder api, RouteGroupBuilder user)
        {
            const string fin = "/move/{moveId:int}/finances";
            user.MapGet(fin + "/advances", (int moveId, HttpContext ctx, Store store) =>
            {
                var (move, list) = Of(ctx, store, moveId);
                lock (store)
                    return Api.Json(Api.Query(ctx, list.OfType<AdvanceRecord>().Select(a => new AdvanceListModel
                    {
                        AdvanceId = a.AdvanceId,
                        CreatedDate = a.CreatedDate,
                        SubmitedDate = a.SubmitedDate,
                        ProcessDate = a.ProcessDate,
                        RequestedAmount = a.RequestedAmount,
                        ApprovedAmount = a.ApprovedAmount,
                        Status = a.Status,
                        ExpenseCategoryId = a.ExpenseCategoryId,
                        ExpenseCategoryName = a.ExpenseCategoryName
                    })));
            });
            user.MapGet(fin + "/advance/{advanceId:int}", (int moveId, int advanceId, HttpContext ctx, Store store) =>
            {
                var (move, list) = Of(ctx, store, moveId);
                lock (store)
                    return Api.Json(Out(Find(list, advanceId)));
            });
            user.MapGet(fin + "/advance/{advanceId:int}/readonly", (int moveId, int advanceId, HttpContext ctx, Store store) =>
            {
                var (move, list) = Of(ctx, store, moveId);
                lock (store)
                    return Api.Json(Readonly(store, move, Find(list, advanceId)));
            });
            user.MapGet(fin + "/advance/info", Info);
            user.MapPost(fin + "/advance", (int moveId, HttpContext ctx, Store store) => Save(moveId, ctx, store, true, false));
            user.MapPut(fin + "/advance", (int moveId, HttpContext ctx, Store store) => Save(moveId, ctx, store, false, false));
            user.MapPost(fin + "/advance/submit", (int moveId, HttpContext ctx, Store store) => Save(moveId, ctx, store, true, true));
            user.MapPut(fin + "/advance/submit", (int moveId, HttpContext ctx, Store store) => Save(moveId, ctx, store, false, true));
            user.MapPut(fin + "/advance/{advanceId:int}/submit", (int moveId, int advanceId, HttpContext ctx, Store store) =>
            {
                var (move, list) = Of(ctx, store, moveId);
                lock (store)
                {
                    Submit(store, move, Find(list, advanceId));
                    return Api.Json(true);
                }
            });
            user.MapDelete(fin + "/advance/{advanceId:int}", (int moveId, int advanceId, HttpContext ctx, Store store) =>
            {
                var (move, list) = Of(ctx, store, moveId);
                lock (store)
                {
                    var a = Find(list, advanceId);
                    if (a.Status != AdvanceStatus.Draft && a.Status != AdvanceStatus.Rejected)
                        Api.Fail(400, "Only a draft or rejected advance can be deleted.");
                    list.Remove(a);
                    return Api.Json(true);
                }
            });
            user.MapGet(fin + "/advance/documents", Documents);
            user.MapGet(fin + "/advance/category/{categoryId:int}/dynamicfields", (int moveId, int categoryId, HttpContext ctx, Store store) =>
            {
                Moves.Owned(ctx, store, moveId);
                return Api.Json(Finance.Fields(store, Finance.KnownCategory(store, categoryId).AdvanceFields));
            });
            user.MapPost(fin + "/advance/validate/{action}", Validate);
            user.MapPost(fin + "/advance/category/validate", ValidateCategory);
            app.MapPost("/_office/{moveId:int}/advances/{advanceId:int}/assess", Assess);
        }

        static (MoveRecord, List<AdvanceListModel>) Of(HttpContext ctx, Store store, int moveId) =>
            (Moves.Owned(ctx, store, moveId), store.ForMove<AdvanceListModel>(moveId));

        static AdvanceRecord Find(List<AdvanceListModel> list, int advanceId) =>
            Api.Found(list.OfType<AdvanceRecord>().FirstOrDefault(x => x.AdvanceId == advanceId), "The advance was not found.");

        static AdvanceModel Out(AdvanceRecord a) => new AdvanceModel
        {
            AdvanceId = a.AdvanceId,
            CreatedDate = a.CreatedDate,
            SubmitedDate = a.SubmitedDate,
            ProcessDate = a.ProcessDate,
            Status = a.Status,
            Categories = a.Categories,
            Comments = a.Comments
        };

        static AdvanceReadonlyModel Readonly(Store store, MoveRecord move, AdvanceRecord a) => new AdvanceReadonlyModel
        {
            AdvanceId = a.AdvanceId,
            CreatedDate = a.CreatedDate,
            SubmittedDate = a.SubmitedDate,
            ProcessDate = a.ProcessDate,
            Status = a.Status,
            TotalRequestedAmount = a.RequestedAmount,
            TotalApprovedAmount = a.ApprovedAmount,
            Categories = a.Categories.Select(c => new AdvanceCategoryReadonlyModel
            {
                ExpenseCategoryId = c.ExpenseCategoryId,
                ExpenseCategoryName = c.ExpenseCategoryName,
                RequestedAmount = c.RequestedAmount,
                RequestedComments = c.Comments,
                ApprovedAmount = a.Decisions.GetValueOrDefault(c.ExpenseCategoryId)?.ApprovedAmount,
                ApprovedComments = a.Decisions.GetValueOrDefault(c.ExpenseCategoryId)?.ApprovedComments,
                IsValid = c.IsValid,
                ValidationMessage = c.ValidationMessage
            }).ToList(),
            Comments = a.Comments,
            CanSubmit = a.Status == AdvanceStatus.Draft && a.Categories.All(c => CategoryError(store, move, c, a) == null)
        };

        /// <summary>
        /// What remains of a category's estimate: the estimates of its sub-types less what was
        /// claimed under them and what other advances gave for it.
        /// </summary>
        public static decimal Remaining(Store store, MoveRecord move, int categoryId, AdvanceRecord except)
        {
            var moveId = move.Move.MoveId;
            var subTypes = Finance.SubTypes(store, categoryId).Select(s => s.ExpenseSubTypeId).ToList();
            var estimate = Finance.Of(move).Estimates.Where(e => subTypes.Contains(e.Key)).Sum(e => e.Value);
            var claimed = Claims.Claimed(store, moveId).Where(x => subTypes.Contains(x.SubTypeId)).Sum(x => x.Amount);
            return estimate - claimed - Advanced(store, moveId, categoryId, except);
        }

        /// <summary>
        /// What the move's approved advances gave for a category.
        /// </summary>
        public static decimal Advanced(Store store, int moveId, int categoryId, AdvanceRecord except = null) =>
            store.ForMove<AdvanceListModel>(moveId).OfType<AdvanceRecord>().Where(a => a != except && a.Status == AdvanceStatus.Approved)
                .Sum(a => a.Decisions.GetValueOrDefault(categoryId)?.ApprovedAmount ?? 0);

        static bool InProgress(Store store, int moveId, int categoryId, AdvanceRecord except) =>
            store.ForMove<AdvanceListModel>(moveId).OfType<AdvanceRecord>().Any(a => a != except && a.Status == AdvanceStatus.Submitted && a.Categories.Any(c => c.ExpenseCategoryId == categoryId));

        /// <summary>
        /// What is wrong with a category of an advance to submit, by the field's name in a refusal,
        /// the first fault first: a category the policy gives advances for, an amount above zero,
        /// no other advance of it waiting for the office, the amount within what remains of its
        /// estimate, comments of at most 500 characters, required fields filled.
        /// </summary>
        static IEnumerable<(string Field, string Message)> CategoryErrors(Store store, MoveRecord move, AdvanceExpenseCategoryModel c, AdvanceRecord advance)
        {
            var category = Finance.Category(store, c.ExpenseCategoryId);
            if (category == null || !category.Advance)
            {
                yield return ("expense_category_id", "An advance cannot be asked for this category.");
                yield break;
            }
            if (c.RequestedAmount == null || c.RequestedAmount <= 0)
                yield return ("request_amount", "Enter the amount requested for " + category.Name + ".");
            if (InProgress(store, move.Move.MoveId, c.ExpenseCategoryId, advance))
                yield return ("expense_category_id", $"An advance for {category.Name} is already waiting for the office's decision.");
            var remaining = Remaining(store, move, c.ExpenseCategoryId, advance);
            if (c.RequestedAmount > Math.Max(remaining, 0))
                yield return ("request_amount", $"The amount requested for {category.Name} is more than the {Math.Max(remaining, 0):0.00} $ that remain of its estimate.");
            if (c.Comments?.Length > 500)
                yield return ("comments", "The comments must be at most 500 characters.");
            var missing = Finance.MissingRequired(Finance.Fields(store, category.AdvanceFields), c.DynamicFields);
            if (missing != null)
                yield return ("dynamic_fields", missing);
        }

        /// <summary>
        /// The message of the first fault of a category of an advance to submit, else null.
        /// </summary>
        static string CategoryError(Store store, MoveRecord move, AdvanceExpenseCategoryModel c, AdvanceRecord advance) =>
            CategoryErrors(store, move, c, advance).Select(e => e.Message).FirstOrDefault();

        /// <summary>
        /// Checks and completes the categories sent: known, advance-giving, each once, fields
        /// normalised, documents of the move; the validity of each is worked out.
        /// </summary>
        static List<AdvanceExpenseCategoryModel> Categories(Store store, MoveRecord move, List<AdvanceExpenseCategoryModel> sent, AdvanceRecord advance)
        {
            if (sent == null || sent.Count == 0)
                Api.Fail(400, "Select at least one category.");
            if (sent.GroupBy(c => c.ExpenseCategoryId).Any(g => g.Count() > 1))
                Api.Fail(400, "Each category can be asked for once.");
            var documents = store.ForMove<DocumentRecord>(move.Move.MoveId);
            foreach (var c in sent)
            {
                var category = Finance.Category(store, c.ExpenseCategoryId);
                if (category == null || !category.Advance)
                    Api.Fail(400, "An advance cannot be asked for this category.");
                if (c.RequestedAmount < 0)
                    Api.Fail(400, "The amount requested cannot be negative.");
                c.ExpenseCategoryName = category.Name;
                c.DynamicFields = Finance.Normalize(store, c.DynamicFields);
                c.Documents ??= new List<AdvanceDocumentModel>();
                foreach (var d in c.Documents)
                {
                    var doc = documents.FirstOrDefault(x => x.Info.FileId == d.FileId);
                    if (doc == null)
                        Api.Fail(400, "A document of the advance was not found.");
                    d.FileName = doc.Info.FileName;
                    d.CategoryName = store.Dictionaries.GetValueOrDefault("documentcategories")?.FirstOrDefault(x => x.Id == doc.Info.Category)?.Title;
                }
                c.ValidationMessage = CategoryError(store, move, c, advance);
                c.IsValid = c.IsMandatoryFieldValid = c.ValidationMessage == null;
            }
            return sent;
        }

        static void Totals(AdvanceRecord a)
        {
            a.RequestedAmount = a.Categories.Sum(c => c.RequestedAmount ?? 0);
            a.ExpenseCategoryId = a.Categories.FirstOrDefault()?.ExpenseCategoryId ?? 0;
            a.ExpenseCategoryName = string.Join(", ", a.Categories.Select(c => c.ExpenseCategoryName));
        }

        static void AddComment(AdvanceRecord a, string author, string text)
        {
            if (!string.IsNullOrWhiteSpace(text))
                a.Comments.Add(new FinanceCommentsModel { Author = author, CreatedDate = DateTimeOffset.UtcNow, Comments = text.Trim() });
        }

        /// <summary>
        /// Creates a draft or changes a draft (or rejected) advance, and submits it when asked;
        /// the new comment joins the advance's comments.
        /// </summary>
        static async Task<IResult> Save(int moveId, HttpContext ctx, Store store, bool create, bool submit)
        {
            var m = await Api.Read<AdvanceModel>(ctx);
            var (move, list) = Of(ctx, store, moveId);
            lock (store)
            {
                AdvanceRecord a;
                if (create)
                    a = new AdvanceRecord { AdvanceId = store.NextId(), CreatedDate = DateTimeOffset.UtcNow, Status = AdvanceStatus.Draft };
                else
                {
                    a = Find(list, m.AdvanceId);
                    if (a.Status != AdvanceStatus.Draft && a.Status != AdvanceStatus.Rejected)
                        Api.Fail(400, "Only a draft or rejected advance can be changed.");
                }
                if (m.NewComments?.Length > 500)
                    Api.Fail(400, "The comments must be at most 500 characters.");
                return Finance.Undoable(store, moveId, create ? null : a, () =>
                {
                    a.Categories = Categories(store, move, m.Categories, a);
                    a.Status = AdvanceStatus.Draft;
                    a.Decisions.Clear();
                    a.ApprovedAmount = null;
                    a.ProcessDate = null;
                    AddComment(a, Finance.Member(move), m.NewComments);
                    Totals(a);
                    if (submit)
                        Submit(store, move, a);
                    if (create)
                        list.Add(a);
                    return Api.Json(Out(a));
                });
            }
        }

        static void Submit(Store store, MoveRecord move, AdvanceRecord a)
        {
            if (a.Status != AdvanceStatus.Draft)
                Api.Fail(400, "This advance has already been submitted.");
            foreach (var c in a.Categories)
            {
                var error = CategoryError(store, move, c, a);
                if (error != null)
                    Api.Fail(400, error);
            }
            a.Status = AdvanceStatus.Submitted;
            a.SubmitedDate = DateTimeOffset.UtcNow;
            Dashboard.Notify(store, move.Move.MoveId, "Advance submitted", $"Your advance request of {a.RequestedAmount:0.00} $ was sent to the relocation office.");
        }

        /// <summary>
        /// Checks an advance for saving or submitting without keeping it.
        /// </summary>
        static async Task<IResult> Validate(int moveId, string action, HttpContext ctx, Store store)
        {
            var m = await Api.Read<AdvanceModel>(ctx);
            var (move, list) = Of(ctx, store, moveId);
            lock (store)
            {
                var a = list.OfType<AdvanceRecord>().FirstOrDefault(x => x.AdvanceId == m.AdvanceId);
                try
                {
                    if (a != null && a.Status != AdvanceStatus.Draft && a.Status != AdvanceStatus.Rejected)
                        Api.Fail(400, "Only a draft or rejected advance can be changed.");
                    var categories = Categories(store, move, m.Categories, a);
                    if (action == "submit" && categories.FirstOrDefault(c => !c.IsValid) is AdvanceExpenseCategoryModel bad)
                        Api.Fail(400, bad.ValidationMessage);
                    return Api.Json(new AdvanceValidationInfo { IsValid = true });
                }
                catch (ApiException e) when (e.Status == 400)
                {
                    return Api.Json(new AdvanceValidationInfo { IsValid = false, ErrorType = AdvanceErrorType.Error, ValidationMessage = e.Message });
                }
            }
        }

        /// <summary>
        /// Checks one category of an advance to submit: its message as an error, else the
        /// category completed.
        /// </summary>
        static async Task<IResult> ValidateCategory(int moveId, HttpContext ctx, Store store)
        {
            var c = await Api.Read<AdvanceExpenseCategoryModel>(ctx);
            var (move, list) = Of(ctx, store, moveId);
            lock (store)
            {
                var category = Categories(store, move, new List<AdvanceExpenseCategoryModel> { c }, null).Single();
                // A refused category is answered with each field's errors.
                if (!category.IsValid)
                    throw new ApiException(400, $"The request for {category.ExpenseCategoryName} cannot be submitted.")
                    {
                        Errors = CategoryErrors(store, move, category, null).GroupBy(e => e.Field).ToDictionary(g => g.Key, g => g.Select(e => e.Message).ToList())
                    };
                return Api.Json(category);
            }
        }

        /// <summary>
        /// The estimate that remains for the whole move, the categories an advance can be asked
        /// for now (not while another advance of it waits for the office, nor without estimate
        /// left) and
        /// what was loaded on the relo card.
        /// </summary>
        static IResult Info(int moveId, HttpContext ctx, Store store)
        {
            var (move, list) = Of(ctx, store, moveId);
            lock (store)
            {
                var advances = list.OfType<AdvanceRecord>().ToList();
                var categories = Finance.Policy(store).Categories.Where(c => c.Advance).Select(c =>
                {
                    var remaining = Remaining(store, move, c.ExpenseCategoryId, null);
                    var open = InProgress(store, moveId, c.ExpenseCategoryId, null);
                    var message = open ? "An advance for this category is already waiting for the office's decision." : remaining <= 0 ? "No estimate remains for this category." : null;
                    return new AdvanceCategoryInfoModel { ExpenseCategoryId = c.ExpenseCategoryId, ExpenseCategoryName = c.Name, IsValid = message == null, ValidationMessage = message };
                }).ToList();
                return Api.Json(new AdvanceInfoModel
                {
                    RemainingEstimate = Finance.Policy(store).Categories.Where(c => c.Advance).Sum(c => Math.Max(Remaining(store, move, c.ExpenseCategoryId, null), 0)),
                    AvailableCategories = categories,
                    ReloCardHistory = advances.Where(a => a.Status == AdvanceStatus.Approved).SelectMany(a => a.Decisions.Values
                        .Where(d => d.ApprovedAmount > 0)
                        .Select(d => new AdvanceReloCardInfoModel
                        {
                            ExpenseCategoryId = d.ExpenseCategoryId,
                            ExpenseCategoryName = d.ExpenseCategoryName,
                            LoadedAmount = d.ApprovedAmount.Value,
                            Date = a.ProcessDate.Value.UtcDateTime
                        })).OrderByDescending(r => r.Date).ToList()
                });
            }
        }

        /// <summary>
        /// The move's documents by folder, to join to an advance.
        /// </summary>
        static IResult Documents(int moveId, HttpContext ctx, Store store)
        {
            Moves.Owned(ctx, store, moveId);
            var french = Api.IsFrench(ctx);
            var folders = store.Dictionaries.GetValueOrDefault("documentfolders") ?? new List<SeedItem>();
            var categories = store.Dictionaries.GetValueOrDefault("documentcategories") ?? new List<SeedItem>();
            lock (store)
                return Api.Json(store.ForMove<DocumentRecord>(moveId).GroupBy(d => d.Info.FolderId).Select(g => new AdvanceDocumentsFolderModel
                {
                    FolderId = g.Key,
                    Name = folders.FirstOrDefault(f => f.Id == g.Key.ToString())?.TitleIn(french),
                    Documents = g.Select(d => new AdvanceDocumentModel
                    {
                        FileId = d.Info.FileId,
                        FileName = d.Info.FileName,
                        CategoryName = categories.FirstOrDefault(c => c.Id == d.Info.Category)?.TitleIn(french)
                    }).ToList()
                }).OrderBy(f => f.FolderId).ToList());
        }

        /// <summary>
        /// The office approves (each category at the amount asked unless it says less), rejects
        /// or does not acknowledge a submitted advance; an approved advance is paid on the relo
        /// card.
        /// </summary>
        static async Task<IResult> Assess(int moveId, int advanceId, HttpContext ctx, Store store)
        {
            var decision = await Api.Read<AdvanceDecision>(ctx);
            var move = Api.Found(store.Moves.FirstOrDefault(m => m.Move.MoveId == moveId), "The move was not found.");
            lock (store)
            {
                var a = Find(store.ForMove<AdvanceListModel>(moveId), advanceId);
                if (a.Status != AdvanceStatus.Submitted)
                    Api.Fail(400, "Only a submitted advance can be decided.");
                if (decision.Status != AdvanceStatus.Approved && decision.Status != AdvanceStatus.Rejected && decision.Status != AdvanceStatus.NotAcknowledged)
                    Api.Fail(400, "The decision must approve, reject or not acknowledge the advance.");
                a.Decisions = a.Categories.ToDictionary(c => c.ExpenseCategoryId, c =>
                {
                    var d = decision.Categories?.FirstOrDefault(x => x.ExpenseCategoryId == c.ExpenseCategoryId);
                    var asked = c.RequestedAmount ?? 0;
                    return new AdvanceCategoryReadonlyModel
                    {
                        ExpenseCategoryId = c.ExpenseCategoryId,
                        ExpenseCategoryName = c.ExpenseCategoryName,
                        ApprovedAmount = decision.Status != AdvanceStatus.Approved ? 0 : Math.Clamp(d?.ApprovedAmount ?? asked, 0, asked),
                        ApprovedComments = d?.ApprovedComments
                    };
                });
                a.ApprovedAmount = a.Decisions.Values.Sum(d => d.ApprovedAmount);
                a.Status = decision.Status == AdvanceStatus.Approved && a.ApprovedAmount == 0 ? AdvanceStatus.Rejected : decision.Status;
                a.ProcessDate = DateTimeOffset.UtcNow;
                AddComment(a, "Relocation office", decision.Comment);
                if (a.Status == AdvanceStatus.Approved)
                    Finance.Paid(store, moveId, "Advance", $"Advance {a.AdvanceId}", a.ExpenseCategoryName, a.SubmitedDate.Value, a.RequestedAmount, a.ApprovedAmount);
                Dashboard.Notify(store, moveId, "Advance decided", $"Your advance request {a.AdvanceId} was {a.Status.ToString().ToLowerInvariant()}: {a.ApprovedAmount:0.00} $.");
                return Api.Json(Readonly(store, move, a));
            }
        }
    }
}
