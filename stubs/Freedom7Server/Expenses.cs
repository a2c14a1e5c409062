// Stand-in for the Freedom7 server: the move's expenses (ExpenseService) and the expense
// categories, sub-types and their dynamic fields of the finance policy. An expense is a draft
// until it is put on a claim (assigned) and submitted with it (edited again while the office has
// returned the claim); a submitted expense can no longer be changed or deleted. Whether an
// expense is complete (IsValid) is worked out from its sub-type: a receipt or a lost-receipt note
// where one is required, and every required field filled.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Freedom7Server
{
    /// <summary>The expense as the app's form sends it: the amount it edits comes as AmountNullable.</summary>
    public class ExpenseForm : ExpenseModel
    {
        public decimal? AmountNullable { private get; set; }

        [System.Runtime.Serialization.OnDeserialized]
        void Read(System.Runtime.Serialization.StreamingContext context) => Amount = AmountNullable ?? Amount;
    }

    public static class Expenses
    {
        public static void Map(RouteGroupBuilder api, RouteGroupBuilder user)
        {
            const string fin = "/move/{moveId:int}/finances";
            user.MapGet(fin + "/expenses", (int moveId, HttpContext ctx, Store store) =>
            {
                var list = Of(ctx, store, moveId);
                lock (store)
                    return Api.Json(Api.Query(ctx, list.OrderByDescending(e => e.TransactionDate)));
            });
            user.MapGet(fin + "/expense/{expenseId:int}", (int moveId, int expenseId, HttpContext ctx, Store store) =>
            {
                var list = Of(ctx, store, moveId);
                lock (store)
                    return Api.Json(Find(list, expenseId));
            });
            user.MapPost(fin + "/expense", Create);
            user.MapPut(fin + "/expense", Update);
            user.MapDelete(fin + "/expense/{expenseId:int}", Delete);
            user.MapGet(fin + "/expense/categories", (int moveId, HttpContext ctx, Store store) =>
            {
                Moves.Owned(ctx, store, moveId);
                return Api.Json(Categories(store));
            });
            user.MapGet(fin + "/expense/category/{categoryId:int}/subtypes", (int moveId, int categoryId, HttpContext ctx, Store store) =>
            {
                Moves.Owned(ctx, store, moveId);
                Finance.KnownCategory(store, categoryId);
                return Api.Json(Finance.SubTypes(store, categoryId).Select(s => new ExpenseSubTypeModel
                {
                    ExpenseSubTypeId = s.ExpenseSubTypeId,
                    Name = s.Name,
                    IsReceiptRequired = s.IsReceiptRequired,
                    ExpenseCategoryId = s.ExpenseCategoryId
                }));
            });
            user.MapGet(fin + "/expense/category/{categoryId:int}/dynamicfields", (int moveId, int categoryId, HttpContext ctx, Store store) =>
            {
                Moves.Owned(ctx, store, moveId);
                return Api.Json(Finance.Fields(store, Finance.KnownCategory(store, categoryId).ExpenseFields));
            });
            user.MapGet(fin + "/expense/subtype/{subTypeId:int}/dynamicfields", (int moveId, int subTypeId, HttpContext ctx, Store store) =>
            {
                Moves.Owned(ctx, store, moveId);
                var subType = Api.Found(Finance.SubType(store, subTypeId), "The expense type was not found.");
                return Api.Json(Finance.Fields(store, subType.Fields));
            });
        }

        /// <summary>
        /// The policy's expense categories (claims and advances use the same list).
        /// </summary>
        public static List<ExpenseCategoryModel> Categories(Store store) => Finance.Policy(store).Categories.Select(c => new ExpenseCategoryModel
        {
            ExpenseCategoryId = c.ExpenseCategoryId,
            Name = c.Name,
            IsTripExpenseCategory = c.IsTripExpenseCategory
        }).ToList();

        public static List<ExpenseModel> Of(HttpContext ctx, Store store, int moveId) => Moves.Owned<ExpenseModel>(ctx, store, moveId);

        public static ExpenseModel Find(List<ExpenseModel> list, int expenseId) =>
            Api.Found(list.FirstOrDefault(x => x.ExpenseId == expenseId), "The expense was not found.");

        /// <summary>
        /// The rules of the expense form: a known category and one of its sub-types, a total
        /// above zero, a transaction date not in the future, each tax with its amount (above
        /// zero, together below the total), text within 255 (description 1000) characters and a
        /// receipt of the move that no other expense holds.
        /// </summary>
        static void Check(Store store, int moveId, ExpenseModel e)
        {
            // The app's form sends a tax it lists as not selected as -1.
            e.Tax1 = e.Tax1 >= 0 ? e.Tax1 : null;
            e.Tax2 = e.Tax2 >= 0 ? e.Tax2 : null;
            var category = Finance.Category(store, e.ExpenseCategoryId);
            if (category == null)
                Api.Fail(400, "Select an expense category.");
            var subType = Finance.SubType(store, e.ExpenseSubTypeId);
            if (subType == null || subType.ExpenseCategoryId != category.ExpenseCategoryId)
                Api.Fail(400, "Select an expense type of the category.");
            if (e.Amount <= 0)
                Api.Fail(400, "The total amount must be greater than zero.");
            if (e.TransactionDate == null)
                Api.Fail(400, "The transaction date is required.");
            if (e.TransactionDate.Value.UtcDateTime.Date > DateTime.UtcNow.Date.AddDays(1))
                Api.Fail(400, "The transaction date cannot be in the future.");
            if ((e.Tax1 == null) != (e.Tax1Amount == null) || (e.Tax2 == null) != (e.Tax2Amount == null))
                Api.Fail(400, "Give each tax with its amount.");
            if (e.Tax1Amount <= 0 || e.Tax2Amount <= 0 || (e.Tax1Amount ?? 0) + (e.Tax2Amount ?? 0) >= e.Amount)
                Api.Fail(400, "Each tax amount must be greater than zero and the taxes less than the total amount.");
            if (e.Name?.Length > 255 || e.MerchantName?.Length > 255)
                Api.Fail(400, "The name and merchant must be at most 255 characters.");
            if (e.Description?.Length > 1000)
                Api.Fail(400, "The description must be at most 1000 characters.");
            if (e.ReceiptId != null)
            {
                if (!store.ForMove<ReceiptRecord>(moveId).Any(r => r.Info.ReceiptId == e.ReceiptId))
                    Api.Fail(400, "The receipt was not found.");
                if (store.ForMove<ExpenseModel>(moveId).Any(x => x.ReceiptId == e.ReceiptId && x.ExpenseId != e.ExpenseId))
                    Api.Fail(400, "The receipt is attached to another expense.");
            }
        }

        /// <summary>
        /// Fills the names from the policy and works out IsValid: every required field filled, a
        /// "receipt required" field not set to the value that asks for a receipt (its AdditionalInfo),
        /// or a receipt attached, and a receipt or a lost-receipt note where the sub-type requires one.
        /// </summary>
        static void Complete(Store store, ExpenseModel e)
        {
            var subType = Finance.SubType(store, e.ExpenseSubTypeId);
            e.ExpenseCategoryName = Finance.Category(store, e.ExpenseCategoryId).Name;
            e.ExpenseSubTypeName = subType.Name;
            if (string.IsNullOrWhiteSpace(e.Name))
                e.Name = subType.Name;
            e.DynamicFields = Finance.Normalize(store, e.DynamicFields);
            var fields = Finance.Fields(store, subType.Fields);
            var receiptAnswered = fields.Where(f => f.TypeInfo?.FieldType == DynamicFieldType.BooleanReceiptRequired)
                .All(f => e.ReceiptId != null || !string.Equals(Finance.Value(e.DynamicFields, f.FieldId), f.TypeInfo.AdditionalInfo, StringComparison.OrdinalIgnoreCase));
            e.IsValid = Finance.MissingRequired(fields, e.DynamicFields) == null && receiptAnswered
                && (!subType.IsReceiptRequired || e.ReceiptId != null || e.ReceiptIsLost);
        }

        /// <summary>
        /// A new expense is a draft; one sent with a claim id goes onto that claim.
        /// </summary>
        static async Task<IResult> Create(int moveId, HttpContext ctx, Store store)
        {
            ExpenseModel e = await Api.Read<ExpenseForm>(ctx);
            var list = Of(ctx, store, moveId);
            lock (store)
            {
                e.ExpenseId = 0;
                Check(store, moveId, e);
                Complete(store, e);
                e.ExpenseId = store.NextId();
                e.Status = ExpenseStatus.Draft;
                var claimId = e.ClaimId;
                e.ClaimId = null;
                if (claimId != null && claimId != 0)
                    Claims.AddExpense(store, moveId, claimId.Value, e);
                list.Add(e);
                if (e.ClaimId != null)
                    Claims.ExpenseChanged(store, moveId, e);
                return Api.Json(e);
            }
        }

        /// <summary>
        /// Changes an expense not submitted; its status and claim stay the store's, and the
        /// claim it is on takes the new figures. An expense on a claim keeps its category.
        /// </summary>
        static async Task<IResult> Update(int moveId, HttpContext ctx, Store store)
        {
            ExpenseModel e = await Api.Read<ExpenseForm>(ctx);
            var list = Of(ctx, store, moveId);
            lock (store)
            {
                var old = Find(list, e.ExpenseId);
                if (old.Status == ExpenseStatus.Submitted)
                    Api.Fail(400, "A submitted expense can no longer be changed.");
                if (old.ClaimId != null && old.ExpenseCategoryId != e.ExpenseCategoryId)
                    Api.Fail(400, "Remove the expense from its claim before changing its category.");
                Check(store, moveId, e);
                e.Status = old.Status;
                e.ClaimId = old.ClaimId;
                Complete(store, e);
                list[list.IndexOf(old)] = e;
                if (e.ClaimId != null)
                    Claims.ExpenseChanged(store, moveId, e);
                return Api.Json(e);
            }
        }

        /// <summary>
        /// Deletes a draft expense, or an assigned one after taking it off its claim.
        /// </summary>
        static IResult Delete(int moveId, int expenseId, HttpContext ctx, Store store)
        {
            var list = Of(ctx, store, moveId);
            lock (store)
            {
                var e = Find(list, expenseId);
                if (e.Status == ExpenseStatus.Submitted)
                    Api.Fail(400, "A submitted expense cannot be deleted.");
                if (e.ClaimId != null)
                    Claims.RemoveExpense(store, moveId, e);
                list.Remove(e);
                return Api.Json(true);
            }
        }
    }
}
