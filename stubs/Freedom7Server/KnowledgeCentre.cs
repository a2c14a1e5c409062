// Stand-in for the Freedom7 knowledge-centre host (UrlConstants.prefLocal): the mobile pages the app
// shows in its web views (fact sheets, quick tips, VIPs, FAQs, agreements, user guide, contact us),
// the transferee pages it reads as MediaPresentationPageModel (consent, privacy policy, need help;
// read before sign-in, so open to all), the fact-sheet list and files, and the knowledge-centre
// search (SearchService.SearchKnowledgeCenter). Pages and items are seeded in English and French
// (seed.json "knowledgeCentre"); the page language follows Accept-Language. A fact sheet's file is
// a PDF made from its text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.KnowledgeCenter;
using Galvifen.Freedom7.Mobile.Services.DTO.PRA;
using Galvifen.Freedom7.Mobile.Services.DTO.Search;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Freedom7Server
{
    public class KnowledgeCentreContent
    {
        /// <summary>
        /// Pages by name; the item lists (factsheets, quicktips, vips, faqs) have a page too.
        /// </summary>
        public Dictionary<string, KcText> Pages = new Dictionary<string, KcText>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, List<KcItem>> Items = new Dictionary<string, List<KcItem>>(StringComparer.OrdinalIgnoreCase);
    }

    public class KcText
    {
        public string Title;
        public string TitleFr;
        public string Text;
        public string TextFr;

        public string TitleIn(bool french) => french && !string.IsNullOrEmpty(TitleFr) ? TitleFr : Title;

        public string TextIn(bool french) => french && !string.IsNullOrEmpty(TextFr) ? TextFr : Text;
    }

    public class KcItem : KcText
    {
        public int Id;
        /// <summary>
        /// The name of the item's document (fact sheets), made from its text.
        /// </summary>
        public string File;
    }

    public static class KnowledgeCentre
    {
        const string Kc = "/api/cm/kc";

        public static void Map(WebApplication app)
        {
            app.MapGet(Kc + "/content/mobile/{name}", (string name, HttpContext ctx, Store store) => MobilePage(ctx, store, name));
            // The app's addresses carry a double slash before the page name.
            app.MapGet(Kc + "/content/pages/transferee/{**name}", (string name, HttpContext ctx, Store store) =>
            {
                var page = Api.Found(store.Content.KnowledgeCentre.Pages.GetValueOrDefault(name?.Trim('/') ?? ""), "The page was not found.");
                var french = Api.IsFrench(ctx);
                return Api.Json(new MediaPresentationPageModel { Title = page.TitleIn(french), HtmlContent = page.TextIn(french) });
            });
            app.MapGet(Kc + "/content/factsheets", (HttpContext ctx, Store store) =>
            {
                var french = Api.IsFrench(ctx);
                var items = Items(store, "factsheets");
                return Api.Json(new FactSheetsInfo
                {
                    Comments = store.Content.KnowledgeCentre.Pages.GetValueOrDefault("factsheets")?.TextIn(french),
                    Items = items.Select((f, i) => new FactSheetItem
                    {
                        Caption = f.TitleIn(french),
                        ContentItemId = f.Id,
                        VersionId = 1,
                        Order = i + 1,
                        Categories = new List<object>(),
                        Description = f.TextIn(french),
                        Document = f.File == null ? null : new FSDocument { FileName = f.File, FileUrl = FilePath(f) }
                    }).ToList()
                });
            });
            app.MapGet(Kc + "/content/files/{id:int}/{file}", (int id, string file, HttpContext ctx, Store store) =>
            {
                var item = Api.Found(Items(store, "factsheets").FirstOrDefault(f => f.Id == id && f.File == file), "The file was not found.");
                var french = Api.IsFrench(ctx);
                return Results.File(Media.Pdf(item.TitleIn(french), item.TextIn(french)), "application/pdf", file);
            });
            app.MapPost(Kc + "/search", Search);
        }

        static List<KcItem> Items(Store store, string list) => store.Content.KnowledgeCentre.Items.GetValueOrDefault(list) ?? new List<KcItem>();

        /// <summary>
        /// The document's path under the knowledge-centre API (UrlConstants.GetKCDownloadLink).
        /// </summary>
        static string FilePath(KcItem item) => $"content/files/{item.Id}/{Uri.EscapeDataString(item.File)}";

        /// <summary>
        /// A page as an HTML document; a list page has a section per item, whose id is the anchor
        /// the app's links add ("#12"), with the link to its document.
        /// </summary>
        static IResult MobilePage(HttpContext ctx, Store store, string name)
        {
            var page = Api.Found(store.Content.KnowledgeCentre.Pages.GetValueOrDefault(name), "The page was not found.");
            var french = Api.IsFrench(ctx);
            var html = new StringBuilder($"<!DOCTYPE html><html lang=\"{(french ? "fr" : "en")}\"><head><meta charset=\"utf-8\"><title>{WebUtility.HtmlEncode(page.TitleIn(french))}</title></head><body>");
            html.Append($"<h1>{WebUtility.HtmlEncode(page.TitleIn(french))}</h1>{page.TextIn(french)}");
            foreach (var item in Items(store, name))
            {
                html.Append($"<section id=\"{item.Id}\"><h2>{WebUtility.HtmlEncode(item.TitleIn(french))}</h2><p>{WebUtility.HtmlEncode(item.TextIn(french))}</p>");
                if (item.File != null)
                    html.Append($"<p><a href=\"{Media.Host(ctx)}{Kc}/{FilePath(item)}\" download>{WebUtility.HtmlEncode(item.File)}</a></p>");
                html.Append("</section>");
            }
            html.Append("</body></html>");
            return Results.Content(html.ToString(), "text/html; charset=utf-8");
        }

        public static List<string> Words(string text) =>
            (text ?? "").ToLowerInvariant().Split(new[] { ' ', ',', '.', ';', ':', '?', '!' }, StringSplitOptions.RemoveEmptyEntries).Where(w => w.Length > 1).Distinct().ToList();

        /// <summary>
        /// How well a text answers the words: each word found in the title counts 3, in the body 1;
        /// 0 when a word is found nowhere.
        /// </summary>
        public static int Score(List<string> words, string title, string body)
        {
            var score = 0;
            foreach (var w in words)
            {
                var hit = (title ?? "").Contains(w, StringComparison.OrdinalIgnoreCase) ? 3 : (body ?? "").Contains(w, StringComparison.OrdinalIgnoreCase) ? 1 : 0;
                if (hit == 0)
                    return 0;
                score += hit;
            }
            return score;
        }

        public static string Excerpt(string text) => text == null || text.Length <= 150 ? text : text.Substring(0, 147) + "...";

        /// <summary>
        /// The items of the asked lists (template codes FactSheets, QuickTips, Vips, Faqs) that hold
        /// every word of the search, best first (other categories have no list here); UrlToContent is the item's anchor id.
        /// </summary>
        static async Task<IResult> Search(HttpContext ctx, Store store)
        {
            var m = await Api.Read<SearchKnowledgeCenterModel>(ctx);
            var words = Words(m.SearchString);
            var french = Api.IsFrench(ctx);
            var found = new List<(SearchKnowledgeCenterResult Result, int Score)>();
            foreach (var code in m.TemplateCodes ?? new List<string>())
            {
                if (!Enum.TryParse<SearchCategory>(code, true, out var category))
                    Api.Fail(400, $"The template code '{code}' is not known.");
                foreach (var item in Items(store, code))
                {
                    var score = words.Count == 0 ? 0 : Score(words, item.TitleIn(french), item.TextIn(french));
                    if (score > 0)
                        found.Add((new SearchKnowledgeCenterResult
                        {
                            Title = item.TitleIn(french),
                            TemplateCode = category,
                            Description = Excerpt(item.TextIn(french)),
                            UrlToContent = item.Id.ToString(),
                            DocumentID = item.Id
                        }, score));
                }
            }
            var results = found.OrderByDescending(f => f.Score).Select(f => f.Result).ToList();
            for (var i = 0; i < results.Count; i++)
                results[i].Rank = i + 1;
            return Api.Json(results);
        }
    }
}
