/*
 * Fetches named lookup lists from the server and keeps in-memory copies of three of them for the
 * life of the service instance: countries, gender and Canadian provinces. Province caching is tied
 * to the UI language, so a language switch forces a refetch. Meal locations bypass the cache and
 * add query parameters to the dictionary URL.
 */
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.Services;
using Galvifen.Freedom7.Mobile.Services.Services.BaseHttp;
using MvvmCross.Localization;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Services.Dictionaries
{
    public class DictionaryService : BaseHttpService, IDictionaryService
    {
        List<DictionaryItem> Countries;
        List<DictionaryItem> Genders;
        List<DictionaryItem> CanadianProvinces;
        private string _cachedLanguage = "";

        /// <summary>
        /// Only "countries" and "gender" are cached, and any other name goes to the server on every
        /// call. After the first fetch, later calls return the stored copy, which is one list
        /// instance shared by all callers.
        /// </summary>
        public async Task<List<DictionaryItem>> Get(string dictionaryName)
        {
            string url = UrlConstants.GetDictionaries(dictionaryName);
            if (dictionaryName == "countries")
            {
                if (Countries != null)
                    return Countries;
            }
            else if (dictionaryName == "gender")
            {
                if (Genders != null)
                    return Genders;
            }

            var result = await HttpService.Get<List<DictionaryItem>>(url);
            if (dictionaryName == "countries")
                Countries = new List<DictionaryItem>(result);
            else if(dictionaryName == "gender")
                Genders = new List<DictionaryItem>(result);

            return result;
        }

        public IMvxLanguageBinder TextSource => new MvxLanguageBinder(null, null);

        public async Task<List<DictionaryItem>> Get(string dictionaryName, string parameter)
        {
            // The language is inferred from how the text for the "ENGLISH" key reads: "Anglais"
            // means French, and anything else means English.
            string lang = TextSource.GetText("ENGLISH") == "Anglais" ? "fr" : "en";

            // Cached provinces are reused only when they were fetched in the same language. On a
            // mismatch the call falls through, refetches, and replaces both the list and the
            // stored language.
            if (dictionaryName == "provinces" && parameter == "CAN" && lang == _cachedLanguage)
            {
                if (CanadianProvinces != null)
                    return CanadianProvinces;
            }

            string url = UrlConstants.GetDictionaries(dictionaryName, parameter);
            var result = await HttpService.Get<List<DictionaryItem>>(url);
            if (dictionaryName == "provinces" && parameter == "CAN")
            {
                _cachedLanguage = lang ;
                CanadianProvinces = new List<DictionaryItem>(result);
            }

            return result;
        }

        public Task<List<DictionaryItem>> GetMealZonesAsync(string zoneId)
        {
            return GetMealLocations("", zoneId);
        }

        public Task<List<DictionaryItem>> GetMealLocations(string meal, string zoneId)
        {
            // zoneId is URI-escaped, and a null zoneId is sent as an empty value.
            return HttpService.Get<List<DictionaryItem>>(UrlConstants.GetDictionaries(DictionaryConstants.MealZones) + "?meal=" + meal + "&zoneId=" + System.Uri.EscapeDataString(zoneId ?? ""));
        }
    }
}
