/*
 * Runs a text search over chosen categories, either on a move's backend data or on the knowledge
 * center, which takes no move id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Search;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    public interface ISearchService
    {
        Task<List<SearchResult>> SearchBackend(int moveId, string what, IEnumerable<SearchCategory> categories);
        Task<List<SearchKnowledgeCenterResult>> SearchKnowledgeCenter(string what, IEnumerable<SearchCategory> categories);
    }
}
