// Stand-in for the Freedom7 server: the move's documents (DocumentService). Folders and file
// categories are the seeded dictionaries "documentfolders" and "documentcategories"; the member's
// uploads (multipart, part "file", one file a request) are kept with their bytes, listed, sent back
// for download and deleted. The office's own upload folder ("GALVIFEN Upload") takes no member
// uploads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Documents;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.StaticFiles;

namespace Freedom7Server
{
    /// <summary>
    /// The upload limits of the server; the app's AppSettings has the same defaults.
    /// </summary>
    public class DocumentLimits
    {
        public int UploadSizeMb = 100;
        public int UploadCount = 50;
        public int MaxUserFiles = 100;
        public int NameLength = 50;
    }

    public class DocumentRecord
    {
        public DocumentListModel Info;
        public byte[] Data;
        public string ContentType;
    }

    public static class Documents
    {
        const string OfficeFolder = "GALVIFEN Upload";

        public static void Map(RouteGroupBuilder api, RouteGroupBuilder user)
        {
            const string docs = "/move/{moveId:int}/documents";
            user.MapGet(docs, (int moveId, HttpContext ctx, Store store) =>
            {
                var list = Of(ctx, store, moveId);
                lock (store)
                    return Api.Json(list.Select(d => d.Info).OrderByDescending(d => d.UploadDate));
            });
            user.MapGet(docs + "/folders", (int moveId, HttpContext ctx, Store store) =>
            {
                Of(ctx, store, moveId);
                return Api.Json(Folders(store).Select(f => new FolderListModel { FolderId = int.Parse(f.Id), Name = f.TitleIn(Api.IsFrench(ctx)) }));
            });
            user.MapGet(docs + "/categories", (int moveId, HttpContext ctx, Store store) =>
            {
                Of(ctx, store, moveId);
                return Api.Json(Categories(store).Select(c => new FileCategory { FileCategoryId = c.Id, Name = c.TitleIn(Api.IsFrench(ctx)) }));
            });
            user.MapGet(docs + "/{fileId:int}", (int moveId, int fileId, HttpContext ctx, Store store) =>
            {
                var d = Find(Of(ctx, store, moveId), fileId);
                return Results.File(d.Data, d.ContentType, d.Info.FileName);
            });
            user.MapDelete(docs + "/{fileId:int}", (int moveId, int fileId, HttpContext ctx, Store store) =>
            {
                var list = Of(ctx, store, moveId);
                lock (store)
                {
                    var d = Find(list, fileId);
                    if (d.Info.DocumentType != DocumentType.User)
                        Api.Fail(400, "A document of the relocation office cannot be deleted.");
                    list.Remove(d);
                }
                return Results.Ok();
            });
            user.MapPost(docs + "/upload/{folderId:int}/{categoryId}", Upload);
            user.MapPost(docs + "/uploadsync/{folderId:int}/{categoryId}", Upload);
        }

        static List<SeedItem> Folders(Store store) => store.Dictionaries.GetValueOrDefault("documentfolders") ?? new List<SeedItem>();

        static List<SeedItem> Categories(Store store) => store.Dictionaries.GetValueOrDefault("documentcategories") ?? new List<SeedItem>();

        static List<DocumentRecord> Of(HttpContext ctx, Store store, int moveId) => Moves.Owned<DocumentRecord>(ctx, store, moveId);

        static DocumentRecord Find(List<DocumentRecord> list, int fileId) =>
            Api.Found(list.FirstOrDefault(x => x.Info.FileId == fileId), "The document was not found.");

        /// <summary>
        /// One file into a folder and category of the move, within the limits: a file of at most
        /// UploadSizeMb, a name of at most NameLength characters, at most UploadCount files in one
        /// folder and category and MaxUserFiles uploads in all.
        /// </summary>
        static async Task<IResult> Upload(int moveId, int folderId, string categoryId, HttpContext ctx, Store store)
        {
            var list = Of(ctx, store, moveId);
            var limits = store.Content.Documents;
            long maxBytes = limits.UploadSizeMb * 1024L * 1024L;
            // Room for the multipart framing around one file of the largest size.
            var bodyLimit = ctx.Features.Get<IHttpMaxRequestBodySizeFeature>();
            if (bodyLimit != null && !bodyLimit.IsReadOnly)
                bodyLimit.MaxRequestBodySize = maxBytes + 64 * 1024;

            var folder = Folders(store).FirstOrDefault(f => f.Id == folderId.ToString());
            if (folder == null || folder.Title == OfficeFolder)
                Api.Fail(400, "Choose a folder.");
            if (!Categories(store).Any(c => c.Id == categoryId))
                Api.Fail(400, "Choose a category.");
            if (!ctx.Request.HasFormContentType)
                Api.Fail(400, "The document must be sent as multipart/form-data.");
            IFormCollection form = null;
            try
            {
                form = await ctx.Request.ReadFormAsync();
            }
            catch (BadHttpRequestException e) when (e.StatusCode == StatusCodes.Status413PayloadTooLarge)
            {
                Api.Fail(413, $"A document may not be larger than {limits.UploadSizeMb} MB.");
            }
            var file = form.Files.GetFile("file");
            if (file == null || file.Length == 0)
                Api.Fail(400, "The document is empty.");
            if (file.Length > maxBytes)
                Api.Fail(413, $"A document may not be larger than {limits.UploadSizeMb} MB.");
            var name = Path.GetFileName(file.FileName);
            if (string.IsNullOrWhiteSpace(name) || name.Length > limits.NameLength)
                Api.Fail(400, $"The document name must have 1 to {limits.NameLength} characters.");
            var data = new MemoryStream();
            await file.CopyToAsync(data);

            lock (store)
            {
                var mine = list.Where(d => d.Info.DocumentType == DocumentType.User).ToList();
                if (mine.Count(d => d.Info.FolderId == folderId && d.Info.Category == categoryId) >= limits.UploadCount)
                    Api.Fail(400, $"A folder may hold at most {limits.UploadCount} documents of one category.");
                if (mine.Count >= limits.MaxUserFiles)
                    Api.Fail(400, $"At most {limits.MaxUserFiles} documents can be uploaded to a move.");
                var doc = new DocumentRecord
                {
                    Info = new DocumentListModel
                    {
                        FileId = store.NextId(),
                        FileName = name,
                        Size = data.Length,
                        Category = categoryId,
                        UploadDate = DateTimeOffset.UtcNow,
                        FolderId = folderId,
                        DocumentType = DocumentType.User
                    },
                    Data = data.ToArray(),
                    // The app labels every upload image/jpeg, so the name gives the type.
                    ContentType = new FileExtensionContentTypeProvider().TryGetContentType(name, out var type) ? type : "application/octet-stream"
                };
                list.Add(doc);
                return Api.Json(doc.Info);
            }
        }
    }
}
