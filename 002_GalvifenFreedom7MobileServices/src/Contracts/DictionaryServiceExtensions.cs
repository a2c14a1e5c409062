using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    public static class DictionaryServiceExtensions
    {
        /// <summary>
        /// A trip's modes of travel; each id is a TripModeOfTravelType value.
        /// </summary>
        public static Task<List<DictionaryItem>> GetModeOfTravels(this IDictionaryService service) => service.Get(DictionaryConstants.TripModesOfTravel);

        /// <summary>
        /// Morning, afternoon and evening; each id is the PreferredTimeForTravel value less 1.
        /// </summary>
        public static Task<List<DictionaryItem>> GetPreferredTravelTimes(this IDictionaryService service) => service.Get(DictionaryConstants.PreferredTravelTimes);
    }
}
