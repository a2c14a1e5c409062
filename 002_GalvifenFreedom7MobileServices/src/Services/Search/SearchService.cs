/*
 * Sends search requests as POSTs. SearchBackend searches within one move, and
 * SearchKnowledgeCenter searches without a move id; each wraps the term and the categories in its
 * own request model.
 */
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Search;
using Galvifen.Freedom7.Mobile.Services.Services.BaseHttp;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Services.Search
{
	public class SearchService : BaseHttpService, ISearchService
	{
		public Task<List<SearchResult>> SearchBackend(int moveId, string what, IEnumerable<SearchCategory> categories)
		{
			string endpoint = UrlConstants.SearchBackend(moveId);
			// ToList copies the categories at call time. A null sequence throws
			// ArgumentNullException before any request is sent.
			var model = new SearchModel
			{
				SearchString = what,
				Categories = categories.ToList()
			};

			return HttpService.Post<List<SearchResult>>(endpoint, model);
		}

		public Task<List<SearchKnowledgeCenterResult>> SearchKnowledgeCenter(string what, IEnumerable<SearchCategory> categories)
		{
			string endpoint = UrlConstants.SearchKnowledgeCenter;
			// The knowledge center takes categories as strings, so each category is sent as its
			// ToString() text.
			var model = new SearchKnowledgeCenterModel
			{
				SearchString = what,
				TemplateCodes = categories.Select(c => c.ToString()).ToList()
			};

			return HttpService.Post<List<SearchKnowledgeCenterResult>>(endpoint, model);
		}
	}
}
