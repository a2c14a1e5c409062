/*
 * One ranked result from a knowledge center search, with title, template code, description, link
 * and document id.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Search
{
    public class SearchKnowledgeCenterResult
    {
        public int Rank { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// Serialized as the SearchCategory name, not its number.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public SearchCategory TemplateCode { get; set; }

        public string Description { get; set; }

        public string UrlToContent { get; set; }
        public int DocumentID { get; set; }
    }
}
