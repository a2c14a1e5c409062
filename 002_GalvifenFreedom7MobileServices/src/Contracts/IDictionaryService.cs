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
        /// <summary>
        /// The meal zones where the incidentals are paid at the rate they have in that zone; every
        /// zone for an empty one.
        /// </summary>
        Task<List<DictionaryItem>> GetMealZonesAsync(string zoneId);
        /// <summary>
        /// The meal zones where a meal ("BF", "LUN" or "DIN") is paid at the rate it has in that
        /// zone; every zone for an empty one.
        /// </summary>
        Task<List<DictionaryItem>> GetMealLocations(string meal, string zoneId);
    }
}
