/*
 * One ranked search result, with title, category, description, link and document id.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Search
{
    public class SearchResult
    {
        public int Rank { get; set; }

        public string Title { get; set; }

        public SearchCategory Category { get; set; }

        public string Description { get; set; }

        public string UrlToContent { get; set; }

        public int DocumentID { get; set; }
    }
}
