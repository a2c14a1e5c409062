/*
 * A search string with the categories it is limited to.
 */
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Search
{
    public class SearchModel
    {
        public string SearchString { get; set; }

        public List<SearchCategory> Categories { get; set; }
    }
}
