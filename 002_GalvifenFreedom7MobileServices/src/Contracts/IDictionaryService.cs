using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    /// <summary>
    /// Loads a reference list by one of the keys in DictionaryConstants.
    /// </summary>
    public interface IDictionaryService
    {
        Task<List<DictionaryItem>> Get(string dictionaryName);
        /// <summary>
        /// The extra parameter narrows the list, for example provinces of one country.
        /// </summary>
        Task<List<DictionaryItem>> Get(string dictionaryName, string parameter);
    }
}
