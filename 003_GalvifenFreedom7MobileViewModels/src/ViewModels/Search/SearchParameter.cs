/*
 * Carries the two category lists that make up a search filter, BackendCategories and KcCategories.
 * The parameterless constructor leaves both null, which SearchCategoriesViewModel treats as having
 * no saved filter.
 */
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.Services.DTO.Search;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Search
{
    public class SearchParameter
    {
        public List<SearchCategory> BackendCategories { get; set; }
        public List<SearchCategory> KcCategories { get; set; }
        public SearchParameter(List<SearchCategory> _backendCategories, List<SearchCategory> _kcCategories)
        {
            BackendCategories = _backendCategories;
            KcCategories = _kcCategories;
        }
        public SearchParameter()
        {
        }
    }
}
