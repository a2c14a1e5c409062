/*
 * A search string with the template codes to search in.
 */
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Search
{
    public class SearchKnowledgeCenterModel { 
        public string SearchString { get; set; }

        public List<string> TemplateCodes { get; set; }
    }
}
