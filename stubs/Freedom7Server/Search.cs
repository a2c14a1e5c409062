// Stand-in for the Freedom7 server: the search over the move's own records (SearchService.SearchBackend)
// in the categories asked for: the member's documents (by file name), the correspondence (e-mail
// subjects, bodies and senders; chat messages) and the recordings (topic and description). Every
// word must be found; title hits weigh more. The knowledge-centre search is KnowledgeCentre.Search.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Search;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Freedom7Server
{
    public static class Search
    {
        public static void Map(RouteGroupBuilder api, RouteGroupBuilder user)
        {
            user.MapPost("/move/{moveId:int}/search", Find);
        }

        static async Task<IResult> Find(int moveId, HttpContext ctx, Store store)
        {
            var m = await Api.Read<SearchModel>(ctx);
            var file = Communications.Of(ctx, store, moveId);
            var words = KnowledgeCentre.Words(m.SearchString);
            var categories = m.Categories ?? new List<SearchCategory>();
            var found = new List<(SearchResult Result, int Score)>();
            void Add(SearchCategory category, string title, string body, string description, string url, int id)
            {
                var score = words.Count == 0 ? 0 : KnowledgeCentre.Score(words, title, body);
                if (score > 0)
                    found.Add((new SearchResult { Category = category, Title = title, Description = KnowledgeCentre.Excerpt(description), UrlToContent = url, DocumentID = id }, score));
            }
            if (categories.Contains(SearchCategory.PersonalDocuments) || categories.Contains(SearchCategory.All))
                lock (store)
                    foreach (var d in store.ForMove<DocumentRecord>(moveId))
                        Add(SearchCategory.PersonalDocuments, d.Info.FileName, null, d.Info.Category, null, d.Info.FileId);
            if (categories.Contains(SearchCategory.Correspondence) || categories.Contains(SearchCategory.All))
            {
                foreach (var e in file.Emails)
                    Add(SearchCategory.Correspondence, e.Subject, e.Body + " " + e.Sender?.FullName, e.Body, e.Id, 0);
                foreach (var c in file.Chats)
                {
                    var text = string.Join(" ", c.Messages.Select(x => x.AuthorName + " " + x.Message));
                    Add(SearchCategory.Correspondence, string.Join(", ", (c.Participants ?? new()).Select(p => p.FullName)), text, c.Messages.FirstOrDefault()?.Message, c.Id, 0);
                }
            }
            if (categories.Contains(SearchCategory.Recordings) || categories.Contains(SearchCategory.All))
                foreach (var r in file.Recordings)
                    Add(SearchCategory.Recordings, r.TopicDiscussed, r.Desctiption, r.Desctiption, null, r.Id);
            var results = found.OrderByDescending(f => f.Score).Select(f => f.Result).ToList();
            for (var i = 0; i < results.Count; i++)
                results[i].Rank = i + 1;
            return Api.Json(results);
        }
    }
}
