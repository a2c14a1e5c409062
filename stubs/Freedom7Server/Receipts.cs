// Stand-in for the Freedom7 server: the move's receipts (ReceiptService). Pages are uploaded as
// multipart parts named "file" ("single": all pages make one receipt, "multi": each page is a
// receipt of its own) within the document size limit, kept with their bytes and sent back for
// download (the thumbnail is the page itself). A receipt is available until an expense or a claim
// line holds it (assigned), submitted once that claim is submitted and accepted once the office
// finds that line eligible; only an available receipt can be deleted. The dynamic field values of
// a receipt are those of the expense holding it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.StaticFiles;

namespace Freedom7Server
{
    public class ReceiptRecord
    {
        public ReceiptModel Info;
        public Dictionary<int, byte[]> Data = new Dictionary<int, byte[]>();
    }

    public static class Receipts
    {
        public static void Map(RouteGroupBuilder api, RouteGroupBuilder user)
        {
            const string fin = "/move/{moveId:int}/finances";
            user.MapGet(fin + "/receipts", (int moveId, HttpContext ctx, Store store) =>
            {
                var list = Of(ctx, store, moveId);
                lock (store)
                    return All(store, moveId, list);
            });
            user.MapGet(fin + "/receipt/{receiptId:int}", (int moveId, int receiptId, HttpContext ctx, Store store) =>
            {
                var list = Of(ctx, store, moveId);
                lock (store)
                    return Api.Json(Out(store, moveId, Find(list, receiptId)));
            });
            user.MapGet(fin + "/receipt/{receiptId:int}/dynamicfields", (int moveId, int receiptId, HttpContext ctx, Store store) =>
            {
                var list = Of(ctx, store, moveId);
                lock (store)
                {
                    var id = Find(list, receiptId).Info.ReceiptId;
                    return Api.Json(store.ForMove<ExpenseModel>(moveId).FirstOrDefault(e => e.ReceiptId == id)?.DynamicFields ?? new List<Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic.DynamicFieldValue>());
                }
            });
            user.MapDelete(fin + "/receipt/{receiptId:int}", (int moveId, int receiptId, HttpContext ctx, Store store) =>
            {
                var list = Of(ctx, store, moveId);
                lock (store)
                {
                    var r = Find(list, receiptId);
                    if (Out(store, moveId, r).Status != ReceiptStatus.Available)
                        Api.Fail(400, "A receipt attached to an expense cannot be deleted.");
                    list.Remove(r);
                    return Api.Json(true);
                }
            });
            user.MapGet(fin + "/receiptpage/{pageId:int}/{isThumb:bool}", (int moveId, int pageId, bool isThumb, HttpContext ctx, Store store) =>
            {
                var list = Of(ctx, store, moveId);
                lock (store)
                {
                    var r = Api.Found(list.FirstOrDefault(x => x.Data.ContainsKey(pageId)), "The receipt page was not found.");
                    var page = r.Info.Pages.First(p => p.ReceiptPageId == pageId);
                    return Results.File(r.Data[pageId], page.ContentType, page.FileName);
                }
            });
            user.MapPost("/move/{moveId:int}/finances1/receipts/upload/{type}", Upload);
        }

        static List<ReceiptRecord> Of(HttpContext ctx, Store store, int moveId) => Moves.Owned<ReceiptRecord>(ctx, store, moveId);

        static ReceiptRecord Find(List<ReceiptRecord> list, int receiptId) =>
            Api.Found(list.FirstOrDefault(x => x.Info.ReceiptId == receiptId), "The receipt was not found.");

        /// <summary>
        /// The receipt with its status, expense and that expense's amount as the move's expenses and
        /// claims hold it.
        /// </summary>
        static ReceiptModel Out(Store store, int moveId, ReceiptRecord r)
        {
            var id = r.Info.ReceiptId;
            var expense = store.ForMove<ExpenseModel>(moveId).FirstOrDefault(e => e.ReceiptId == id);
            var line = store.ForMove<ClaimListModel>(moveId).OfType<ClaimRecord>()
                .SelectMany(c => c.Lines.Select(l => (Claim: c, Line: l)))
                .FirstOrDefault(x => x.Line.Receipts.Any(p => p.ReceiptID == id.ToString()));
            r.Info.ExpenseId = expense?.ExpenseId ?? line.Line?.ExpenseId;
            r.Info.MoveId = moveId;
            r.Info.Amount = expense?.Amount;
            r.Info.Status = line.Claim?.EligibleAmount != null && line.Line.EligibleAmount > 0 ? ReceiptStatus.Accepted
                : expense?.Status == ExpenseStatus.Submitted || (line.Claim != null && line.Claim.Status != ClaimStatus.Draft) ? ReceiptStatus.Submitted
                : expense != null || line.Claim != null ? ReceiptStatus.Assigned
                : ReceiptStatus.Available;
            return r.Info;
        }

        /// <summary>
        /// The move's receipts, newest first.
        /// </summary>
        static IResult All(Store store, int moveId, List<ReceiptRecord> list) => Api.Json(list.Select(r => Out(store, moveId, r)).OrderByDescending(r => r.UploadDate));

        public static ReceiptRecord Get(Store store, int moveId, int receiptId) => store.ForMove<ReceiptRecord>(moveId).FirstOrDefault(r => r.Info.ReceiptId == receiptId);

        /// <summary>
        /// Stores the uploaded pages as receipts and answers with the move's receipts, as the list
        /// route does.
        /// </summary>
        static async Task<IResult> Upload(int moveId, string type, HttpContext ctx, Store store)
        {
            var list = Of(ctx, store, moveId);
            if (type != "single" && type != "multi")
                Api.Fail(400, "The upload type must be single or multi.");
            long maxBytes = store.Content.Documents.UploadSizeMb * 1024L * 1024L;
            var bodyLimit = ctx.Features.Get<IHttpMaxRequestBodySizeFeature>();
            if (bodyLimit != null && !bodyLimit.IsReadOnly)
                bodyLimit.MaxRequestBodySize = 10 * maxBytes;
            if (!ctx.Request.HasFormContentType)
                Api.Fail(400, "The receipt must be sent as multipart/form-data.");
            var files = (await ctx.Request.ReadFormAsync()).Files.GetFiles("file");
            if (files.Count == 0 || files.Any(f => f.Length == 0))
                Api.Fail(400, "The receipt is empty.");
            if (files.Any(f => f.Length > maxBytes))
                Api.Fail(413, $"A receipt page may not be larger than {store.Content.Documents.UploadSizeMb} MB.");
            var pages = new List<(ReceiptPageModel Page, byte[] Data)>();
            foreach (var f in files)
            {
                var data = new MemoryStream();
                await f.CopyToAsync(data);
                var name = Path.GetFileName(f.FileName);
                if (string.IsNullOrWhiteSpace(name) || name.Length > store.Content.Documents.NameLength)
                    Api.Fail(400, $"The receipt name must have 1 to {store.Content.Documents.NameLength} characters.");
                pages.Add((new ReceiptPageModel
                {
                    FileName = name,
                    Size = data.Length,
                    ContentType = new FileExtensionContentTypeProvider().TryGetContentType(name, out var ct) ? ct : "application/octet-stream"
                }, data.ToArray()));
            }

            lock (store)
            {
                foreach (var group in type == "single" ? new[] { pages } : pages.Select(p => new[] { p }.ToList()).ToArray())
                {
                    var r = new ReceiptRecord { Info = new ReceiptModel { ReceiptId = store.NextId(), UploadDate = DateTimeOffset.UtcNow, Status = ReceiptStatus.Available } };
                    foreach (var p in group)
                    {
                        p.Page.ReceiptPageId = store.NextId();
                        r.Data[p.Page.ReceiptPageId] = p.Data;
                    }
                    r.Info.Pages = group.Select(p => p.Page).ToList();
                    list.Add(r);
                }
                return All(store, moveId, list);
            }
        }
    }
}
